/*
 * Creates a scoped region manager and attaches it to a window, so that regions declared there
 * register with it.
 */
using System.Windows;
using Prism.Regions;

namespace Belnetor.Excel.Utilities
{
  public static class RegionManagerHelper
  {
    public static IRegionManager AttachRegionManager(IRegionManager regionManager, DependencyObject window)
    {
      IRegionManager currentRegionManager = regionManager.CreateRegionManager();
      RegionManager.SetRegionManager(window, currentRegionManager);
      // Registers the window's regions now, so that the returned manager can navigate them
      // straight away.
      RegionManager.UpdateRegions();
      return currentRegionManager;
    }
  }
}
