/*
 * Two balloon styles; implicit values are Balloon 0, Speech 1.
 */
namespace ZallaRen.Common.Enums;

public enum BalloonStyle
{
  Balloon,
  Speech
}
