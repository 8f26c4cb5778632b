/*
 * Three-way reversal setting: Auto, or forced No or Yes.
 */
namespace ZallaRen.WpfClient.Analyses {
  public enum IsReversed {
    Auto,
    No,
    Yes
  }
}
