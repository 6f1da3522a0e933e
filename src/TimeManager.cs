/*
 * Static helpers convert the clock to strings and back. GetCurrentTime slices the local time,
 * formatted as comma-separated two-digit fields. ConvertToSceond and ConvertToString convert
 * between colon-separated clock text and second counts, and GetTimeStamp and GetDateTime convert
 * between DateTime and an int second count. GetOffLineTimeInSecond chains GetDateTime with
 * CommonDefine.OfflineMoment to measure time away. Two text shapes are in use and must be matched:
 * GetAccurateTimeByType splits on commas, while ConvertToSceond splits on colons, which is the
 * shape GetCurrentTime returns for Time and Date.
 */
using System;

public class TimeManager
{
	public TimeManager ()
	{
	}

	public static string GetCurrentTime(CurrentTime ct)
	{
		// The fixed format always gives seven fields in a known order, so each case only picks an
		// index. The year comes back as two digits and the last field as hundredths of a second.
		string time = System.DateTime.Now.ToString ("yy,MM,dd,HH,mm,ss,ff");
		string[] strTime = time.Split (',');

		switch (ct) {
		case CurrentTime.Year:
			return strTime [0];
		case CurrentTime.Month:
			return strTime [1];
		case CurrentTime.Day:
			return strTime [2];
		case CurrentTime.Hour:
			return strTime [3];
		case CurrentTime.Minute:
			return strTime [4];
		case CurrentTime.Second:
			return strTime [5];
		case CurrentTime.Millisecond:
			return strTime [6];

		case CurrentTime.Date:
			return strTime [0] + ":" + strTime [1] + ":" + strTime [2];
		case CurrentTime.Time:
			return strTime [3] + ":" + strTime [4] + ":" + strTime [5];
		case CurrentTime.DateAndTime:
			return strTime [0] + ":" + strTime [1] + ":" + strTime [2] + ":" + strTime [3] + ":" + strTime [4] + ":" + strTime [5];

		default:
			return null;
		}
	}

	/// <summary>
	/// Expects comma-separated fields in the order of GetCurrentTime's format. int.Parse throws on
	/// a non-numeric field, and a string with too few fields throws on the missing index.
	/// </summary>
	public static int GetAccurateTimeByType(CurrentTime _currentTime,string _Time)
	{
		string[] strTime = _Time.Split (',');

		switch (_currentTime) {
		case CurrentTime.Year:
			return int.Parse(strTime [0]);
		case CurrentTime.Month:
			return int.Parse(strTime [1]);
		case CurrentTime.Day:
			return int.Parse(strTime [2]);
		case CurrentTime.Hour:
			return int.Parse(strTime [3]);
		case CurrentTime.Minute:
			return int.Parse(strTime [4]);
		case CurrentTime.Second:
			return int.Parse(strTime [5]);
		case CurrentTime.Millisecond:
			return int.Parse(strTime [6]);

		default:
			return 0;
		}
	}

	public static int GetTodayOfYear()
	{
		return System.DateTime.Now.DayOfYear;
	}

	/// <summary>
	/// Reads up to three colon-separated parts as h:m:s, m:s or s, so "01:02:05" gives 3600 + 120 +
	/// 5 = 3725; four or more parts give 0.
	/// </summary>
	public static int ConvertToSceond(string time)
	{
		int second = 0;
		string[] arrTime = time.Split (':');
		if (arrTime.Length > 3) {
			return 0;
		}else if (arrTime.Length == 3) {
			second = (int.Parse (arrTime [0])) * 3600 + (int.Parse (arrTime [1])) * 60 + (int.Parse (arrTime [2]));
		} else if (arrTime.Length == 2) {
			second = (int.Parse (arrTime [0])) * 60  + (int.Parse (arrTime [1]));
		} else {
			second = (int.Parse (arrTime [0]));
		}

		return second;
	}

	/// <summary>
	/// The cast truncates toward zero, so 125 seconds gives 2.
	/// </summary>
	public static int ConvertSecondToMinute(int second)
	{
		float value = second / 60.0f;
		return (int)value;
	}

	public static int ConvertMinuteToHour(int minute)
	{
		float value = minute / 60.0f;
		return (int)value;
	}

	/// <summary>
	/// value 1 gives HH:MM:SS, 2 gives HH:MM, and 3 gives MM:SS with whole hours dropped, so 3725
	/// seconds gives 01:02:05, 01:02 and 02:05. Any other value returns the empty string.
	/// </summary>
	public static string ConvertToString(int seconds,int value = 1)
	{
		string time = string.Empty;
		int hour = 0;
		int minute = 0;
		int second = 0;
		switch (value) {
		case 1:
			hour = seconds/3600;
			minute = (seconds%3600)/60;
			second = seconds%3600%60;
			time = hour.ToString("D2")+":"+minute.ToString("D2")+":"+second.ToString("D2");
			break;
		case 2:
			hour = seconds/3600;
			minute = (seconds%3600)/60;
			time = hour.ToString("D2")+":"+minute.ToString("D2");
			break;
		case 3:
			minute = (seconds%3600)/60;
			second = seconds%3600%60;
			time = minute.ToString("D2")+":"+second.ToString("D2");
			break;
		}
		return time;
	}

	/// <summary>
	/// Returns the absolute gap, so "00:01:30" and "00:00:45" give 45 in either order, and equal
	/// times give 0.
	/// </summary>
	public static int GetDiffTimeInSecond(string startTime,string endTime)
	{
		int secondNow = ConvertToSceond (endTime);
		int secondBefore = ConvertToSceond (startTime);

		if (secondNow - secondBefore > 0) {
			return secondNow - secondBefore;
		} else {
			return -(secondNow - secondBefore);
		}
	}

	public static int GetDiffTimeInMinute(string startTime,string endTime)
	{
		DateTime start = System.Convert.ToDateTime(startTime);
		DateTime end = System.Convert.ToDateTime(endTime);
		TimeSpan span = end - start;

		int day = span.Days; //天数
		int hour = span.Hours;//小时数
		int minute = span.Minutes;//分钟数
		int second = span.Seconds;//秒数
		int realHour = 0;
		if (end.Hour > start.Hour) {
		}

		return span.Days;
	}

	public static int GetDiffTimeInHour()
	{
		return 0;
	}

	/// <summary>
	/// Counts seconds from the fixed epoch built below. Convert.ToInt32 rounds any fractional
	/// second and throws once the count is outside int range.
	/// </summary>
	public static int GetTimeStamp(DateTime _dateTime)
	{
		DateTime TimeStampBegin =new DateTime(1970,1,1,8,0,0);
		int ts = Convert.ToInt32((_dateTime - TimeStampBegin).TotalSeconds);
		return ts;
	}

	/// <summary>
	/// Adds the stamp as ticks (seconds times 10,000,000) to GetTimeStamp's epoch.
	/// </summary>
	public static DateTime GetDateTime(int _timeStamp)
	{
		System.DateTime dtStart = new System.DateTime(1970, 1, 1, 8, 0, 0);
		long lTime = ((long)_timeStamp * 10000000);
		System.TimeSpan toNow = new System.TimeSpan(lTime);
		System.DateTime dtResult = dtStart.Add(toNow);
		return dtResult;
	}

	/// <summary>
	/// Floors the elapsed seconds, so 59.9 seconds away reports 59.
	/// </summary>
	public static int GetOffLineTimeInSecond()
	{
		int offlineTime = CommonDefine.OfflineMoment;
		DateTime offlineDate = GetDateTime (offlineTime);

		return (int)Math.Floor ((DateTime.Now - offlineDate).TotalSeconds);
	}
}
