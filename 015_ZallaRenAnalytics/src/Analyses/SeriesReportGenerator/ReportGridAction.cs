namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator
{
   /// <summary>
   /// Which region of the grid to add updates to
   /// </summary>
   public enum ReportGridAction
   {
      /// <summary>
      ///  When in a group, add content to the group activity region of report
      /// </summary>
      AddToGroup = 0,
      /// <summary>
      ///  Artificial marker to flag the region before the body creating/editing a group
      /// </summary>
      BeginGroup = 1,
      /// <summary>
      /// Artificial marker to flag the region after the optional body before ending a group
      /// </summary>
      EndGroup = 2,
   }
}
