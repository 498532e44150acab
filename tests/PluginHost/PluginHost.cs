using System;
using Display2DControls;
using DisplayInterfaces;

/// <summary>
/// Test helper: a program that asks an AxisFactory for the axis of each style named on its
/// command line and prints the class of what it gets, or "none".  The plug-in tests start it
/// from the folder of the built tests, which is then the program's folder.
/// </summary>
public static class PluginHost
{
    public static void Main(string[] Styles)
    {
        AxisFactory factory = new AxisFactory();
        foreach (string style in Styles)
        {
            object axis = factory.GetAxisObject((DisplayAxisStyles)int.Parse(style));
            Console.WriteLine(axis == null ? "none" : axis.GetType().FullName);
        }
    }
}
