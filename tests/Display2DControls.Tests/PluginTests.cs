/*
 * Checks how styles are turned into axis and curve objects. A helper program runs in its own
 * process and reports which axis class each style gives, so plug-ins in the program's folder are
 * found there. The curve factory is called directly. The plug-in manager is pointed at a temporary
 * folder that holds a text file named as a DLL and a copy of the library.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using DataVectorBaseItems;
using DisplayBaseItems;
using DisplayInterfaces;
using Xunit;

namespace Display2DControls.Tests
{
    /// <summary>
    /// A plug-in of a program's own, in another DLL of the program's folder:
    /// an axis style that the library does not have.
    /// </summary>
    [DisplayPlugin]
    public class ProbeAxis : LinearAxis, IAxisInterface
    {
        /// <summary>
        /// 99 is not one of the library's styles; the Style getter casts it into the enum.
        /// </summary>
        public const int ProbeStyle = 99;

        /// <summary>
        /// Because the class lists IAxisInterface again, calls made through that interface use
        /// these new members and not the hidden ones of LinearAxis.
        /// </summary>
        public new DisplayAxisStyles Style
        {
            get { return (DisplayAxisStyles)ProbeStyle; }
        }

        /// <summary>
        /// Returns a new ProbeAxis without copying any settings from this one.
        /// </summary>
        public new bool CloneTo(out IAxisInterface AxisObject)
        {
            AxisObject = new ProbeAxis();
            return true;
        }
    }

    public class PluginTests
    {
        /// <summary>
        /// Starts the helper program in the folder of the built tests; its lines name the axis class of each style.
        /// </summary>
        private static string[] AxesOfProgram(params int[] Styles)
        {
            string program = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PluginHost.exe");
            // The helper runs under mono, with the style numbers as arguments separated by spaces.
            ProcessStartInfo start = new ProcessStartInfo("mono", program + " " + string.Join(" ", Styles));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process host = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe cannot leave the helper
                // blocked while the test waits for it.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                // Gives one line per requested style, in order; empty entries, such as after the
                // final newline, are dropped.
                return output.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void AxisFactoryOffersTheBuiltInAxesAndThePluginsOfTheProgramsFolder()
        {
            // 98 has neither a built-in axis nor a plug-in, so its line is expected to read
            // "none".
            string[] axes = AxesOfProgram((int)DisplayAxisStyles.Linear, (int)DisplayAxisStyles.Log,
                (int)DisplayAxisStyles.Time, ProbeAxis.ProbeStyle, 98);

            Assert.Equal(new[] { typeof(LinearAxis), typeof(LogAxis), typeof(TimeAxis), typeof(ProbeAxis) }
                .Select(type => type.FullName).Concat(new[] { "none" }), axes);
        }

        [Fact]
        public void CurveFactoryHandsOutANewCurveChosenByStyleAndDataType()
        {
            CurveFactory factory = new CurveFactory();
            GeneralContinuousDataVector continuous = TestDisplay.Flat("continuous", 1);
            GeneralContinuousDataVector pairs = new GeneralContinuousDataVector();
            pairs.SetXYData(new double[] { 1, 2 }, new double[] { 3, 4 });

            ICurveDisplayInterface first = factory.GetCurveObject(continuous, DisplayCurveStyles.TIME_SERIES);
            Assert.IsType<ContinuousCurve>(first);
            // Each call builds a new curve, even for the same vector.
            Assert.NotSame(first, factory.GetCurveObject(continuous, DisplayCurveStyles.Continuous));
            Assert.IsType<XYPairCurve>(factory.GetCurveObject(pairs, DisplayCurveStyles.XYPairs));
            // Continuous data asked for in the XY-pair style gives no curve.
            Assert.Null(factory.GetCurveObject(continuous, DisplayCurveStyles.XYPairs));
        }

        [Fact]
        public void PluginManagerSkipsFilesThatAreNotAssemblies()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The manager must skip this file without failing.
            File.WriteAllText(Path.Combine(folder, "notes.dll"), "not an assembly");
            File.Copy(typeof(LinearAxis).Assembly.Location, Path.Combine(folder, "Display2DControls.dll"));
            DisplayPluginManager plugins = new DisplayPluginManager();

            plugins.LoadPlugins(folder);

            // Only the library's three axes load from this folder. The ProbeAxis plug-in lives in
            // the test assembly, which is not copied here.
            Assert.Equal(new[] { typeof(LinearAxis), typeof(LogAxis), typeof(TimeAxis) },
                plugins.InterfaceList("IAxisInterface").Select(plugin => plugin.GetType()).OrderBy(type => type.Name));
            // Plug-ins are keyed by the full type name.
            Assert.True(plugins.ItemKeyPresent("Display2DControls.TimeAxis"));
            Directory.Delete(folder, true);
        }
    }
}
