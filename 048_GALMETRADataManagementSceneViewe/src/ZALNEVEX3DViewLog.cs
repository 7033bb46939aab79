/*
 * Adapts the 3D viewer's I3DViewLogger interface to the application Logger, prefixing each entry
 * so viewer output can be told apart: exceptions get the exception flag, messages get the message
 * flag, and debug messages are logged at Debug level.
 */
using System;
using GALMETRA.Common;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public class ZALNEVEX3DViewLog : I3DViewLogger
    {
        private const string Viewer3DExFlag = @"**3DViewer Exception**";
        private const string Viewer3DFlag = @"**3DViewer Message**";

        public void Log(Exception ex, string message)
        { Logger.LogException(ex, $"{Viewer3DExFlag} - {message}"); }

        public void Log(Exception ex)
        { Logger.LogException(ex, Viewer3DExFlag); }

        public void Log(string message)
        { Logger.LogMessage($"{Viewer3DFlag} - {message}"); }

        public void LogDebug(string message)
        { Logger.LogMessage($"{Viewer3DFlag} - {message}", LoggingLevel.Debug); }
    }
}
