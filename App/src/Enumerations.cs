namespace App {
    using System;    
    using System.Windows.Forms;
    
    
    internal enum Choice : int {
        
        None = 0,
        
        First = 1,
        
        Second = 2,
    }
    
    [System.Flags()]
    internal enum Attributes : int {
        
        None = 0,
        
        Attribute1 = 1,
        
        Attribute2 = 2,
        
        Attribute3 = 4,
        
        Attribute4 = 8,
        
        Attribute5 = 16,
        
        Attribute6 = 32,
    }
    
    [System.Flags()]
    internal enum Options : int {
        
        None = 0,
        
        Option1 = 1,
        
        Option2 = 2,
        
        Option3 = 4,
        
        Option4 = 8,
        
        Option5 = 16,
        
        Option6 = 32,
        
        Option7 = 64,
        
        Option8 = 128,
        
        Option9 = 256,
        
        All = 511,
    }
    
    public enum Toggle : int {
        
        Off = 0,
        
        On = 1,
    }
    
    public delegate bool ItemPredicate(LogEntry le);
    
    internal interface IViewHost {
        
        System.Windows.Forms.Control HostControl { get; }
        
        void ShowItem(LogEntry entry);
    }
    
    internal delegate string TextTransform(string placeholder);
}

namespace LogicNP.CryptoLogger {
    
    /// <summary>
    ///<para>Specifies the log entry's level. Each log entry can be assigned a level.</para>
    ///</summary>
    public enum LogEntryLevel : int {
        
        /// <summary>
        ///<para>Indicates a debug level.</para>
        ///</summary>
        Debug = 0,
        
        /// <summary>
        ///<para>Indicates detailed logging.</para>
        ///</summary>
        Detailed = 1,
        
        /// <summary>
        ///<para>Indicates normal logging.</para>
        ///</summary>
        Normal = 2,
        
        /// <summary>
        ///<para>Indicates a warning level.</para>
        ///</summary>
        Warning = 3,
        
        /// <summary>
        ///<para>Indicates an error level.</para>
        ///</summary>
        Error = 4,
        
        /// <summary>
        ///<para>Indicates a fatal level.</para>
        ///</summary>
        Fatal = 5,
    }
    
    /// <summary>
    ///<para>Specifies the log entry's content type.</para>
    ///</summary>
    public enum LogEntryType : int {
        
        /// <summary>
        ///<para>The content type is identified as a message.</para>
        ///</summary>
        Message = 0,
        
        /// <summary>
        ///<para>The content type is identified as okay to enter the method.</para>
        ///</summary>
        EnterMethod = 1,
        
        /// <summary>
        ///<para>The content type is identified as leaving the method.</para>
        ///</summary>
        LeaveMethod = 2,
        
        /// <summary>
        ///<para>The content type is identified as resetting the screen.</para>
        ///</summary>
        ResetConsole = 3,
        
        /// <summary>
        ///<para>The content type is identified as simple text (a string).</para>
        ///</summary>
        Text = 4,
        
        /// <summary>
        ///<para>The content type is identified as a string.</para>
        ///</summary>
        String = 5,
        
        /// <summary>
        ///<para>The content type is identified as an integer.</para>
        ///</summary>
        Int = 6,
        
        /// <summary>
        ///<para>The content type is identified as an unsigned integer.</para>
        ///</summary>
        UInt = 7,
        
        /// <summary>
        ///<para>The content type is identified as a short integer.</para>
        ///</summary>
        Short = 8,
        
        /// <summary>
        ///<para>The content type is identified as a unsigned short integer.</para>
        ///</summary>
        UShort = 9,
        
        /// <summary>
        ///<para>The content type is identified as a long integer.</para>
        ///</summary>
        Long = 10,
        
        /// <summary>
        ///<para>The content type is identified as a unsigned long integer.</para>
        ///</summary>
        ULong = 11,
        
        /// <summary>
        ///<para>The content type is identified as a boolean.</para>
        ///</summary>
        Bool = 12,
        
        /// <summary>
        ///<para>The content type is identified as a character.</para>
        ///</summary>
        Char = 13,
        
        /// <summary>
        ///<para>The content type is identified as a byte.</para>
        ///</summary>
        Byte = 14,
        
        /// <summary>
        ///<para>The content type is identified as a float.</para>
        ///</summary>
        Float = 15,
        
        /// <summary>
        ///<para>The content type is identified as a double.</para>
        ///</summary>
        Double = 16,
        
        /// <summary>
        ///<para>The content type is identified as a DateTime.</para>
        ///</summary>
        Datetime = 17,
        
        /// <summary>
        ///<para>The content type is identified as a buffer.</para>
        ///</summary>
        Buffer = 18,
        
        /// <summary>
        ///<para>The content type is identified as okay to enter the process.</para>
        ///</summary>
        EnterProcess = 19,
        
        /// <summary>
        ///<para>The content type is identified as okay to leave the process.</para>
        ///</summary>
        LeaveProcess = 20,
        
        /// <summary>
        ///<para>The content type is identified as okay to enter the thread.</para>
        ///</summary>
        EnterThread = 21,
        
        /// <summary>
        ///<para>The content type is identified as okay to leave the thread.</para>
        ///</summary>
        LeaveThread = 22,
        
        /// <summary>
        ///<para>The content type is identified as a property.</para>
        ///</summary>
        Properties = 23,
        
        /// <summary>
        ///<para>The content type is identified as an assertion.</para>
        ///</summary>
        Assert = 24,
        
        /// <summary>
        ///<para>The content type is identified as an assigned object.</para>
        ///</summary>
        Assigned = 25,
        
        /// <summary>
        ///<para>The content type is identified as a bitmap.</para>
        ///</summary>
        Bitmap = 26,
        
        /// <summary>
        ///<para>The content type is identified as an icon.</para>
        ///</summary>
        Icon = 27,
        
        /// <summary>
        ///<para>The content type is identified as an exception.</para>
        ///</summary>
        Exception = 28,
        
        /// <summary>
        ///<para>The content type is identified as a separator.</para>
        ///</summary>
        Separator = 29,
        
        /// <summary>
        ///<para>The content type is identified as a list.</para>
        ///</summary>
        List = 30,
        
        /// <summary>
        ///<para>The content type is identified as a table.</para>
        ///</summary>
        Table = 31,
        
        LoggerError = 32,
        
        Conditional = 33,
        
        /// <summary>
        ///<para>Identifies the end of the enum type.</para>
        ///</summary>
        Last = 33,
        
        Unused = 100,
    }
}
