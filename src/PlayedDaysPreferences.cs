/*
 * Counts consecutive play days in PlayerPrefs by day of year. The static constructor runs
 * PushToday once, on first use of the class, so calling the empty Init is enough to record today.
 */
using UnityEngine;
using System;

public class PlayedDaysPreferences
{
	private const string LAST_PLAYED_DAY_KEY = "LAST_DAY";
	private const string TOTAL_PLAYED_DAYS_IN_ROW = "TOTAL_DAYS";

	private static int today;

	static PlayedDaysPreferences()
	{
		today = DateTime.Now.DayOfYear;
		PushToday();
	}

	public static void Init()
	{

	}

	private static void PushToday()
	{
		int totalPlayedDays = PlayerPrefs.GetInt(TOTAL_PLAYED_DAYS_IN_ROW, 1);
		int lastPlayedDay = PlayerPrefs.GetInt(LAST_PLAYED_DAY_KEY, -1);

		// A last day of 365 and a today of 1 give 1, extending the streak; a larger gap resets it
		// to 1, and the same day changes nothing. A diff of -1, left by IsThreeDaysInRow, keeps
		// storing tomorrow, so the next day adds nothing.
		int diffBetween = today - lastPlayedDay;
		// A last day late in the year before counts on from the end of that year.
		if (diffBetween < -1)
		{
			diffBetween += DateTime.IsLeapYear(DateTime.Now.Year - 1) ? 366 : 365;
		}
		if (diffBetween == 1)
		{
			totalPlayedDays++;
		}
		else if (diffBetween > 1)
		{
			totalPlayedDays = 1;
		}
		else if (diffBetween < 0)
		{
			today += 1;
		}
		PlayerPrefs.SetInt(TOTAL_PLAYED_DAYS_IN_ROW, totalPlayedDays);
		PlayerPrefs.SetInt(LAST_PLAYED_DAY_KEY, today);
	}

	public static bool IsThreeDaysInRow()
	{
		// True only at exactly 3; it resets the count and stores tomorrow, so each streak pays out
		// once.
		if (PlayerPrefs.GetInt(TOTAL_PLAYED_DAYS_IN_ROW, 0) == 3)
		{
			// we must to abandon prize giving

			PlayerPrefs.SetInt(TOTAL_PLAYED_DAYS_IN_ROW, 1);
			PlayerPrefs.SetInt(LAST_PLAYED_DAY_KEY, today + 1);
			return true;
		}
		return false;
	}
}
