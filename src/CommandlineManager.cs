using System;

/// <summary>
/// Launch arguments read as "-name value" pairs, e.g. "-configMode command -loginType bot -login bot01".
/// </summary>
public static class CommandlineManager
{
    /// <summary>
    /// Empty until RunAutoCommandLine runs or the editor path assigns it.
    /// </summary>
    public static string[] commandLineArgs = new string[0];

    /// <summary>
    /// Reads the process arguments; the first one is the program itself.
    /// </summary>
    public static string[] RunAutoCommandLine()
    {
        commandLineArgs = Environment.GetCommandLineArgs();
        return commandLineArgs;
    }

    /// <summary>
    /// The argument after the first one equal to _name, or null when _name is absent or last.
    /// </summary>
    public static string GetArg(string _name)
    {
        for (int i = 0; i < commandLineArgs.Length - 1; i++)
        {
            if (commandLineArgs[i] == _name)
            {
                return commandLineArgs[i + 1];
            }
        }
        return null;
    }
}
