/*
 * Singleton logger offering open and close calls and plain, warning and error message calls, with
 * fields for a file stream and its writer.
 */
using System;
using System.IO;

class Logger : Singleton<Logger>
{
    private FileStream fsw;
    private StreamWriter sw;

    public Logger()
    {

    }

    public void Open(string pathname)
    {

    }

    public void Log(String message)
    {

    }

    public void LogWarning(String message)
    {

    }

    public void LogError(String message)
    {

    }

    public void Close()
    {

    }
}
