/*
 * Static helpers that turn a DateTime into fixed date, time and weekday strings in English or
 * Chinese, plus a parser for dates packed into an int.
 */
using System;
using UnityEngine;
public class TimeUtils
{

    /// <summary>
    /// Both arrays start with Sunday because they are indexed by (int)DayOfWeek, where Sunday is 0.
    /// </summary>
    public static string[] weekdays = new string[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
    public static string[] weekdays_chinese = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
    public TimeUtils() { }

    public static string DateTimeFormat(DateTime datetime)
    {
        return datetime.ToString("yyyy-MM-dd");
    }

    public static string DateTimeFormatToMonthAndDay(DateTime datetime)
    {
        return datetime.ToString("MM-dd");
    }

    public static string DateTimeDayTime(DateTime datetime)
    {
        return datetime.ToString("HH:mm:ss");
    }

    public static string DateTimeDayTimeHourAndMin(DateTime datetime)
    {
        return datetime.ToString("HH:mm");
    }

    public static string DateTimeFormat_Chinese(DateTime datetime)
    {
        return datetime.ToString("yyyy年MM月dd日");
    }

    public static string DateTimeFormatToMonthAndDay_Chinese(DateTime datetime)
    {
        return datetime.ToString("MM月dd日");
    }

    public static string WeekDay(DateTime datetime)
    {
        return weekdays[(int)datetime.DayOfWeek];
    }

    public static string WeekDay_Chinese(DateTime datetime)
    {
        return weekdays_chinese[(int)datetime.DayOfWeek];
    }

    /// <summary>
    /// 将整型日期转换为DateTime格式
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static DateTime ConvertDateToDateTime(int date)
    {
        // The last two digits are the day, the two before them the month, and the rest the year.
        // An out-of-range month or day makes the DateTime constructor throw.
        int year = date / 10000;
        int month = (date / 100) % 100;
        int day = date % 100;
        return new DateTime(year, month, day);
    }
}
