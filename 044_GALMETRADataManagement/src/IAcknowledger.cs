/*
 * Declares Confirm, which answers a message with Yes, No or Cancel; the exception and help topic
 * may be left null.
 */
using System;


namespace GALMETRA.DataManagement {
    public enum AcknowledgeResult { 
        Yes, 
        No, 
        Cancel 
    }
    
    public interface IAcknowledger
    {
        AcknowledgeResult Confirm(String message, bool cancelable, Exception ex = null, String helpTopic = null);
    }
}
