/*
 * Flag set in which Both is Before combined with After, so each bit can be tested on its own.
 */
using System;
using System.Windows;

using ZallaRen.WpfClient.Modules.Logger;
using ZallaRen.WpfClient.Plots;
using Belnetor.Interop;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Chart
{
	[Flags]
	public enum AnnualIndexReplaceAlignment {
		None = 0,
		Before = 1,
		After = 2,
		Both = Before | After
	}
}
