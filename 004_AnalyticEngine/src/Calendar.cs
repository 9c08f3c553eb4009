namespace Analytic.Engine {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// The Calendar class allows us to set and retrieve labels for a date.
  /// You use this class to set a label indicating work days, weekend
  /// days, sick leave, vacations, etc. You can remember when they occur,
  /// and then get back the number of days or items, and the start and
  /// end dates for these days. Think of it as a one year diary searching
  /// system. Each item has a label which is a maximum of 255 characters.
  /// For efficiency you might want to use short labels.
  /// Fiscal year mode is default and starts July 1 in the selected year.
  /// Normal year mode starts Jan 1.
  /// </summary>
  public class Calendar: ICloneable
  {
    // Public

    /// <summary>
    /// Constructor - clear year and data
    /// </summary>
    public Calendar()
    {
      Clear();
    }

    /// <summary>
    ///  Clone the Calendar and return a new instance
    /// </summary>
    /// <returns></returns>
    public object Clone()
    {
      var cal = new Calendar();

      for (int month = 0; month < 12; month++) {
        for (int day = 0; day < 31; day++) {
          cal._dayData[month, day] = _dayData[month, day];
        }
      }
      cal._fiscalYearMode = _fiscalYearMode;
      cal.Year = _year;
      return cal;
    }

    /// <summary>
    /// Event triggered when day data is changed and sent to SetDayData(). Typically
    /// used for notification when the values are modified manually by a skilled user.
    /// Not set when using <code>ClearDays()</code>.
    /// </summary>
    public event EventHandler DayDataChanged;

    /// <summary>
    /// Whether the year begins in July or nominal year starts in January
    /// </summary>
    public bool FiscalYearMode {
      get {
        return _fiscalYearMode;
      }
      set {
        _fiscalYearMode = value;
      }
    }

    public const int UndefinedYear = 0;

    /// <summary>
    /// Starting year. This is the calendar year since the first month is January. If
    /// the first month of the year was July, it would be the year part of July. This
    /// your reference year. Use 0 for UndefinedYear to indicate the year is not yet set.
    /// </summary>
    public int Year {
      get {
        return _year;
      }
      set {
        _year = value;
      }
    }

    /// <summary>
    /// Get the first day in the calendar year.
    /// </summary>
    private DateTime YearStart {
      get {
        if (_year  < 1900 || _year > 3000)
          return new DateTime();

        if (!_fiscalYearMode)
          return new DateTime(_year, 1, 1);

        return new DateTime(_year - 1, 7, 1);
      }
    }

    /// <summary>
    /// Get the last day in the calendar year.
    /// </summary>
    private DateTime YearEnd {
      get {
        if (_year < 1900 || _year > 3000)
          return new DateTime();

        if (!_fiscalYearMode)
          return new DateTime(_year, 12, 31);

        return new DateTime(_year, 6, 30);
      }
    }

    /// <summary>
    /// Clear all the days in a calendar year and set the year to UndefinedYear. This calls
    /// <code>ClearDays()</code> which sets all the day data strings to empty strings and then
    /// sets the calendar year to <code>UndefinedYear</code>.
    /// </summary>
    public void Clear()
    {
      ClearDays();
      _year = Calendar.UndefinedYear;
    }

    /// <summary>
    /// Clear data for all calendar days to an empty string.
    /// </summary>
    public void ClearDays()
    {
      for (int month = 0; month < 12; month++) {
        for (int day = 0; day < 31; day++) {
          _dayData[month, day] = "";
        }
      }
    }

    /// <summary>
    /// Set data for a specific date
    /// </summary>
    /// <param name="month">month (1=January)</param>
    /// <param name="day">day (1..31)</param>
    /// <param name="data">A string up to 255 characters in length, but the shorter the
    /// better for file and memory resources. If blank, then the day is "cleared" of data</param>
    public void SetDayData(int month, int day, string data)
    {
      _dayData[GetMonthIndexFromNumber(month), day - 1] = data;
      DayDataChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Get the day data for a given month and day. Both start at 1
    /// and month is January..December and the day ranges from 1..day of the month.
    /// Returns an empty string if the day is not labeled.
    /// </summary>
    /// <param name="month">1 for January</param>
    /// <param name="day">Day of month (1..n)</param>
    /// <returns>Day data as text reference</returns>
    public string GetDayData(int month, int day)
    {
      return _dayData[GetMonthIndexFromNumber(month), day - 1];
    }

    /// <summary>
    /// Get the day data for an absolute date. Returns an empty string if the day is not
    /// labeled. Dates prior to start of year or past the end of year are also returned
    /// as an empty string.
    /// </summary>
    /// <param name="date">Current date</param>
    /// <returns>Day data as text reference</returns>
    public string GetDayData(DateTime date)
    {
      if (date < YearStart || date > YearEnd)
        return "";

      int month = date.Month;
      int day = date.Day;

      return _dayData[GetMonthIndexFromNumber(month), day - 1];
    }

    /// <summary>
    /// Count the days matching the data string. The data string can be a single string
    /// or use a vertical bar "|" to split multiple key words. This count is for the
    /// entire year. You provide the reference to what type of string, like holiday,
    /// sick leave, holiday, vacation, etc. and it counts the number of days in the year
    /// with that label.
    /// </summary>
    /// <param name="matchString">Possible single key word or multiple separated by vertical bar <code>|</code></param>
    /// <returns>Count of days where day data string is in list of matching strings</returns>
    public int CountDays(string matchString)
    {
      if (_year == Calendar.UndefinedYear)
        return 0;

      return CountDays(matchString, YearStart, YearEnd);
    }

    /// <summary>
    /// Count the days matching the data string. The data string can be a single string
    /// or use a vertical bar "|" to split multiple key words. This count is over a given date range.
    /// This overload allows us to make counts across a limited number of days for a time, quarter, etc.
    /// If the range is outside of the calendar then it returns the number of days falling into
    /// the calendar period (within years). This also indicates days before and after the found range.
    /// If all the range is within the days in the calendar, the counts are accurate for the range.
    /// </summary>
    /// <param name="matchString">Single word or multiple separated by vertical bar <code>|</code></param>
    /// <param name="startDate">Start date to search for data strings in range</param>
    /// <param name="endDate">End date in range</param>
    /// <returns></returns>
    public int CountDays(string matchString, DateTime startDate, DateTime endDate)
    {
      var queries = matchString.Split('|');
      var qList = new List<string>(queries);
      bool inRange = (startDate <= YearEnd && endDate >= YearStart);

      if (!inRange)
        return 0;

      if (startDate < YearStart)
        startDate = YearStart;

      if (endDate > YearEnd)
        endDate = YearEnd;

      // get first and last dates (never past end of year)
      int counter = 0;
      for (DateTime date = startDate; date <= endDate; date = date.AddDays(1)) {
        var data = GetDayData(date.Month, date.Day);
        if (qList.IndexOf(data) != -1)
          ++counter;
      }

      return counter;
    }

    /// <summary>
    /// Get the first day in the calendar year or last month and day of the calendar year where
    /// the matching word is found. Most file systems only keep one event per day, one holiday,
    /// etc. so the first match indicates a day where the day type occurs. Multiple words can
    /// be separated by vertical bar "|" to use an OR search. Returns false if no matching
    /// date is found (maybe incomplete calendar).
    /// </summary>
    /// <param name="matchString">Single word to match or multiple words separated by '|'</param>
    /// <param name="date">If true, then the outputted out reference will hold the matching day</param>
    /// <returns>true if found, otherwise false</returns>
    public bool GetFirstDay(string matchString, out DateTime date)
    {
      return GetFirstDay(matchString, YearStart, YearEnd, out date);
    }

    /// <summary>
    /// Get the first day in the calendar year or last month and day of the calendar year where
    /// the matching word is found. Most file systems only keep one event per day, one holiday,
    /// etc. so the first match indicates a day where the day type occurs. Multiple words can
    /// be separated by vertical bar "|" to use an OR search. Returns false if no matching
    /// date is found (maybe incomplete calendar).
    /// </summary>
    /// <param name="matchString">Single word to match or multiple words separated by '|'</param>
    /// <param name="startDate">Start of range of days, prefer to begin at start of year</param>
    /// <param name="endDate">End of range of days, prefer to end at end of year</param>
    /// <param name="date">If true, then the outputted out reference will hold the matching day</param>
    /// <returns>true if found, otherwise false</returns>
    public bool GetFirstDay(string matchString, DateTime startDate, DateTime endDate, out DateTime date)
    {
      date = new DateTime();
      var ret = false;

      var queries = matchString.Split('|');
      var qList = new List<string>(queries);
      if (_year == Calendar.UndefinedYear)
        return false;

      // get first and last dates (never past end of year)
      for (DateTime d = startDate; d <= endDate; d = d.AddDays(1)) {
        var data = GetDayData(d);
        if (qList.IndexOf(data) != -1) {
          date = d;
          ret = true;
          break;
        }
      }

      return ret;
    }

    /// <summary>
    /// Get the last day in the calendar year or month and day of the calendar year where
    /// the matching word is found. Most file systems only keep one event per day, one holiday,
    /// etc. so the last match indicates a day where the day type occurs. Multiple words can
    /// be separated by vertical bar "|" to use an OR search. Returns false if no matching
    /// date is found (maybe incomplete calendar).
    /// </summary>
    /// <param name="matchString">Single word to match or multiple words separated by '|'</param>
    /// <param name="date">If true, then the outputted out reference will hold the matching day</param>
    /// <returns>true if found, otherwise false</returns>
    public bool GetLastDay(string matchString, out DateTime date)
    {
      return GetLastDay(matchString, YearStart, YearEnd, out date);
    }

    /// <summary>
    /// Get the last day in the calendar year or month and day of the calendar year where
    /// the matching word is found. Most file systems only keep one event per day, one holiday,
    /// etc. so the last match indicates a day where the day type occurs. Multiple words can
    /// be separated by vertical bar "|" to use an OR search. Returns false if no matching
    /// date is found (maybe incomplete calendar).
    /// </summary>
    /// <param name="matchString">Single word to match or multiple words separated by '|'</param>
    /// <param name="startDate">Start of range of days, prefer to begin at start of the year</param>
    /// <param name="endDate">End of range of days, prefer to end at end of year</param>
    /// <param name="date">If true, then the outputted out reference will hold the matching day</param>
    /// <returns>true if found, otherwise false</returns>
    public bool GetLastDay(string matchString, DateTime startDate, DateTime endDate, out DateTime date)
    {
      date = new DateTime();
      var ret = false;

      var queries = matchString.Split('|');
      var qList = new List<string>(queries);
      if (_year == Calendar.UndefinedYear)
        return false;

      // get first and last dates (never past end of year)
      for (DateTime d = endDate; d >= startDate; d = d.AddDays(-1)) {
        var data = GetDayData(d);
        if (qList.IndexOf(data) != -1) {
          date = d;
          ret = true;
          break;
        }
      }

      return ret;
    }

    // Private

    private string[,] _dayData = new string[12, 31];
    private int _year = 0;
    private bool _fiscalYearMode = true;

    /// <summary>
    /// Turn specific month number (1 for January) into an index
    /// to use for lookup in the day array for this month. When
    /// operating in normal year, the index will be one less than
    /// the month (e.g. Jan, 0), but when operating in fiscal year,
    /// the January is index 6 and July is 0.
    /// </summary>
    /// <param name="month">Month number, 1 for January..12 for December</param>
    /// <returns>index to use in array for provided month</returns>
    private int GetMonthIndexFromNumber(int month)
    {
      if (_fiscalYearMode) {
        if (month <= 6)
          return month + 5; // Jan..June mapped to index 6..11

        return month - 7; // July..December month map to index 0..5
      }

      else {
        return month - 1; // use 0..11 for direct lookup
      }
    }
  }
}
