// Stand-in for the ad banner that the Android side shows, which can't be had here: it only keeps
// whether it shows.
public static class AdBanner {
	public static bool shown;
	public static void Show() { shown = true; }
	public static void Hide() { shown = false; }
}
