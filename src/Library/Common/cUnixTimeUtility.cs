/*
 * Static helpers that convert between date strings, millisecond counts, TimeSpans and DateTime
 * values, and measure spans from the Unix epoch or from the current local or UTC time. Each string
 * and double overload first turns its input into a DateTime through ConvertToDateTime, then calls
 * the DateTime overload. Millisecond and TimeSpan inputs count from DateTime tick zero, not from
 * the epoch.
 */
using UnityEngine;
using System;

namespace Library.Common{
	public static class cUnixTimeUtility{
		/// <summary>
		/// Midnight at the start of 1970, marked as UTC.
		/// </summary>
		public static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime GetDateTimeNow(){
			return DateTime.Now;
		}
		public static DateTime GetDateUtcTimeNow(){
			return DateTime.UtcNow;
		}

		public static string GetStringNow(){
			return GetString(GetDateTimeNow());
		}

		public static TimeSpan GetUnixTimeStamp(){
			return (DateTime.UtcNow - UNIX_EPOCH);
		}
		public static TimeSpan CompareTimeEpoch(string time){
			return cUnixTimeUtility.CompareTimeEpoch(cUnixTimeUtility.ConvertToDateTime(time));
		}
		public static TimeSpan CompareTimeEpoch(double time){
			return cUnixTimeUtility.CompareTimeEpoch(cUnixTimeUtility.ConvertToDateTime(time));
		}
		public static TimeSpan CompareTimeEpoch(this DateTime Date){
			// DateTime subtraction ignores Kind, so a local Date is measured as though it were
			// UTC.
			return Date - cUnixTimeUtility.UNIX_EPOCH;
		}
		public static TimeSpan CompareTimeNow(string time){
			return cUnixTimeUtility.CompareTimeNow(cUnixTimeUtility.ConvertToDateTime(time));
		}
		public static TimeSpan CompareTimeNow(double time){
			return CompareTimeNow(ConvertToDateTime(time));
		}
		public static TimeSpan CompareTimeNow(DateTime Date){
			return DateTime.Now - Date;
		}
		public static TimeSpan CompareTimeNowUtc(string time){
			DateTime date = cUnixTimeUtility.ConvertToDateTime(time);
			// Parse can return a Local value when the string carries an offset; converting it
			// keeps both sides of the subtraction on UTC.
			if (date.Kind == DateTimeKind.Local) date = date.ToUniversalTime();
			return cUnixTimeUtility.CompareTimeNowUtc(date);
		}
		public static TimeSpan CompareTimeNowUtc(double time){
			return CompareTimeNowUtc(ConvertToDateTime(time));
		}
		public static TimeSpan CompareTimeNowUtc(DateTime Date){
			return DateTime.UtcNow - Date;
		}
		public static DateTime AddDateTime(this DateTime BaseTime,double time){
			return BaseTime.AddSeconds(time);
		}
		public static DateTime ConvertToDateTime(TimeSpan timespan){
			// Tick zero is the start of year 1, so a span of one hour becomes 01:00 on that first
			// day.
			var timeOrigin = new DateTime(0);
			return timeOrigin.Add(timespan);
		}

		public static DateTime ConvertToDateTime(string time){
			// A null string or the all-zero placeholder falls back to the local current time, so
			// comparisons with now give roughly zero.
			if (time == null || time.Equals("0000-00-00 00:00:00"))
			{
				return DateTime.Now;
			}
			try {
				return DateTime.Parse(time);
			} catch {
				cGlobalData.AddDebugStr("ConvertToDateTime ERROR time:" + time);
				return DateTime.Now;
			}
		}
		public static DateTime ConvertToDateTime(double time){
			var timeOrigin = new DateTime(0);
			// For example, 1000 gives one second past tick zero.
			return timeOrigin.AddMilliseconds(time);
		}
		public static string GetString(TimeSpan timespan){
			return GetString(ConvertToDateTime(timespan));
		}
		public static string GetString(DateTime time){
			// ToLocalTime treats an Unspecified value as UTC before shifting it to local time.
			DateTime localTime = time.ToLocalTime();
			return localTime.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}
}
