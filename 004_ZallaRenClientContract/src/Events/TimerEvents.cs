/*
 * Payload-free marker events, one for each of four fixed intervals.
 */
namespace ZallaRen.ClientContract.Events;

public record ThirtySecondEvent;
public record FiveMinuteEvent;
public record HourlyEvent;
public record DailyEvent;
