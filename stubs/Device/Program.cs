// The host launcher: boots the console device with the app, starts its MainLauncher activity, then runs console commands from stdin.
using System;
using Android.Emulation;

static class Program
{
	static void Main()
	{
		Device.Boot(typeof(RalteLor.Globals).Assembly);
		Device.Launch();
		Device.Settle();
		Console.WriteLine(Device.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			if (line.Trim() == "") continue;
			Console.WriteLine(Device.Run(line));
		}
	}
}
