// A plain stand-in for the AdMob ads plug-in: it shows no ad, and only records and prints what
// the game asked for.
using System;
using System.Collections.Generic;

public static class Admob {
	public static readonly List<string> asked = new List<string>();

	static void Ask(string call) {
		asked.Add(call);
		Console.WriteLine("Admob: " + call);
	}

	public static void hideBanner() { Ask("hideBanner"); }
	public static void showBanner() { Ask("showBanner"); }
	public static void showInterBanner() { Ask("showInterBanner"); }
}
