// Stand-in for the Android host: what the device itself keeps (the main thread's queue, the
// granted permissions, the dialog or activity waiting for the user, the registered receivers)
// and the log of what the user would see, which the phone prints.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace StandIn
{
	public static class Host
	{
		static readonly Queue<Action> mainQueue = new Queue<Action>();

		public static readonly List<string> Log = new List<string>();

		public static readonly HashSet<string> Granted = new HashSet<string>();

		/// <summary>The permissions that the user denied in the dialog.</summary>
		public static readonly HashSet<string> Denied = new HashSet<string>();

		/// <summary>The types that the phone's apps can view.</summary>
		public static readonly string[] Viewers = { "application/pdf", "image/", "text/" };

		public static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();

		/// <summary>The permission dialog on screen: the activity that asked, what and its request code.</summary>
		public static (Activity Activity, string[] Permissions, int RequestCode)? PermissionDialog { get; set; }

		/// <summary>The activity started for a result that the user has not answered yet.</summary>
		public static (Activity Activity, int RequestCode)? WaitingForResult { get; set; }

		public static void Show(string what) => Log.Add(what);

		public static void Post(Action action) => mainQueue.Enqueue(action);

		public static bool Idle => mainQueue.Count == 0;

		/// <summary>Runs the main thread's queue until it is empty.</summary>
		public static void RunQueue()
		{
			while (mainQueue.Count > 0)
				mainQueue.Dequeue()();
		}

		/// <summary>The phone's storage, under the user's home folder.</summary>
		public static string Storage => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "phone-storage");
	}
}
