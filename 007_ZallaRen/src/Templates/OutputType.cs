/*
 * Enumerates output kinds; Chart is 0, so it is the default value.
 */
namespace ZallaRen.Templates
{
  public enum OutputType
  {
    Chart,

    Table,

    Report,

    Excel
  }
}
