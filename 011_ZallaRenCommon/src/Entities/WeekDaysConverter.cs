namespace ZallaRen.Common.Entities
{
	/// <summary>
	/// Converts a day mask between its <see cref="Weekdays"/> form on the client and the integer bit
	/// mask stored in the server's DayMask attribute (the same bits, Sunday lowest).
	/// </summary>
	public static class WeekDaysConverter
	{
		public static int ToServerFormat(Weekdays dayMask) => (int)dayMask;

		public static Weekdays FromServerFormat(int dayMask) => (Weekdays)dayMask & Weekdays.FullWeek;
	}
}
