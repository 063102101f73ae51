// The console phone, part of the stand-in for the Android host: the start of the app here.
using System;

namespace StandIn
{
	static class Program
	{
		static void Main()
		{
			var phone = new Phone();
			Console.WriteLine(phone.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				var output = phone.Run(line);
				if (output == null)
					break;
				Console.WriteLine(output);
			}
		}
	}
}
