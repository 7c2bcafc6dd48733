/*
 * Loads assemblies and files stored as encoded manifest resources of the running assembly, and
 * sends System.Diagnostics trace output to CryptoLogger loggers. EmbeddedAssemblyLoader decodes
 * one resource named after the executing assembly in its static constructor and answers
 * resource-resolve requests from it. AssemblyResolver builds a name-to-resource map once in
 * Initialize, writes some resources out as files beside the assembly, and then loads mapped
 * assemblies on demand from the AssemblyResolve event. Each resource read goes through
 * PayloadDecoder.DecodePayload. CryptoLoggerTraceListener forwards trace calls to loggers under a
 * lock, and LogFormatter fills a template's tokens from the entry being formatted.
 */
using System;
using System.Text;
using System.Diagnostics;
using LogicNP.CryptoLogger;

namespace App
{
    internal class EmbeddedAssemblyLoader
    {
        /// <summary>
        /// Holds the assembly decoded from the resource whose name equals the executing assembly's
        /// simple name. It stays null when no such resource exists, and OnResourceResolve then
        /// returns null for every request.
        /// </summary>
        static readonly System.Reflection.Assembly embeddedAssembly;
        /// <summary>
        /// Runs once, before the first access to a static member, so calling
        /// RegisterResourceResolver causes the decode before the handler is attached.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
            if (embeddedAssembly == null)
            {
                System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                string assemblyName = executingAssembly.GetName().Name;
                string[] resourceNames = executingAssembly.GetManifestResourceNames();
                for (int i = 0; i < resourceNames.Length; i++)
                {
                    string resourceName = resourceNames[i];
                    // Names are compared by exact, case-sensitive equality; the first match is
                    // decoded and loaded, and the loop then stops.
                    if (assemblyName == resourceName)
                    {
                        System.IO.Stream stream = executingAssembly.GetManifestResourceStream(assemblyName);
                        byte[] rawAssembly = PayloadDecoder.DecodePayload(stream);
                        stream.Close();
                        embeddedAssembly = System.Reflection.Assembly.Load(rawAssembly);
                        break;
                    }
                }
            }
        }

        internal static void RegisterResourceResolver()
        {
            // Each call adds the handler again, so two calls make the runtime invoke
            // OnResourceResolve twice per request.
            System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(OnResourceResolve);
        }

        /// <summary>
        /// Returns the embedded assembly only when it declares a manifest resource whose name
        /// equals the requested one, so the runtime can read that resource from it. Returns null
        /// for other names or when nothing was loaded.
        /// </summary>
        static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args)
        {
            if (embeddedAssembly != null)
            {
                string[] resourceNames = embeddedAssembly.GetManifestResourceNames();
                for (int i = 0; i < resourceNames.Length; i++)
                {
                    string resourceName = resourceNames[i];
                    if (resourceName == args.Name)
                    {
                        return embeddedAssembly;
                    }
                }
                return null;
            }
            else
            {
                return embeddedAssembly;
            }
        }
    }

    public class CryptoLoggerTraceListener : TraceListener
    {
        /// <summary>
        /// Receives Fail output, and its Name is the default category for WriteLine calls that give
        /// none; SetLogger can replace it.
        /// </summary>
        private Logger logger;
        /// <summary>
        /// Private lock object that serializes calls into the logging library when trace calls
        /// arrive concurrently.
        /// </summary>
        private object syncRoot;
        private LogManager logManager;
        /// <summary>
        /// Uses the manager's DefaultLogger as the default logger.
        /// </summary>
        public CryptoLoggerTraceListener(LogManager manager)
            : this(manager, manager.DefaultLogger)
        {
        }

        public CryptoLoggerTraceListener(LogManager manager, Logger defaultLogger)
        {
            logManager = manager;
            logger = defaultLogger;
            syncRoot = new object();
        }

        public override void Fail(string message)
        {
            Fail(message, null);
        }

        /// <summary>
        /// Builds the prefix from TraceListener's IndentLevel and IndentSize. For example, level 2
        /// with size 4 gives eight spaces, and level 0 gives an empty string.
        /// </summary>
        private string GetIndent()
        {
            StringBuilder indent = new StringBuilder(IndentLevel * IndentSize);
            indent.Append(' ', IndentLevel * IndentSize);
            return indent.ToString();
        }

        /// <summary>
        /// Logs at Error level, with the indented message as the text and the detail message passed
        /// unchanged.
        /// </summary>
        public override void Fail(string message, string detailMessage)
        {
            lock (syncRoot)
            {
                logger.LogText(LogEntryLevel.Error, GetIndent() + message, detailMessage);
            }
        }

        /// <summary>
        /// Write does not buffer partial lines; each call becomes a complete entry through
        /// WriteLine.
        /// </summary>
        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void Write(string message, string category)
        {
            WriteLine(message, category);
        }

        public override void WriteLine(string message)
        {
            // Uses the current logger's name as the category, so the message goes to whichever
            // logger the manager returns for that name.
            WriteLine(message, logger.Name);
        }

        public override void WriteLine(string message, string category)
        {
            Logger categoryLogger;
            lock (syncRoot)
            {
                // The logger is looked up on every call. When the manager returns null for a
                // category, the message is dropped without an error.
                categoryLogger = logManager.GetLogger(category);
                if (categoryLogger != null)
                {
                    categoryLogger.LogMessage(GetIndent() + message);
                }
            }
        }

        public Logger GetLogger()
        {
            return logger;
        }

        /// <summary>
        /// Changes the Fail target and the default category, but not logManager.
        /// </summary>
        public void SetLogger(Logger value)
        {
            logger = value;
        }
    }

    internal class AssemblyResolver
    {
        /// <summary>
        /// Caches loaded assemblies by their resourceMap key, so repeated resolve requests return
        /// the same Assembly object instead of loading it again.
        /// </summary>
        static readonly System.Collections.Hashtable loadedAssemblies = new System.Collections.Hashtable();
        /// <summary>
        /// Maps an assembly key, matched by prefix against requested names, to the name of the
        /// manifest resource that holds its encoded image.
        /// </summary>
        static readonly System.Collections.Hashtable resourceMap = new System.Collections.Hashtable();
        /// <summary>
        /// Must run before any mapped assembly is needed, because it fills resourceMap and only
        /// then attaches OnAssemblyResolve.
        /// </summary>
        internal static void Initialize()
        {
            string mapping = "ﾻﾚﾉﾺﾇﾏﾍﾚﾌﾌ\uFFD1ﾻﾞﾋﾞ\uFFD1ﾉￎￏ\uFFD1ￎￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎￏ\uFFD1ￎ\uFFD1\uFFC8\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂﾝￇￇﾛￎ\uFFC8ￊￋﾛ\uFFC8ￏￏﾚￋￆﾞￜￜￇﾖﾾﾴﾛﾷￏￏￋﾶﾱﾕﾮﾪ\uFFD0ﾗﾷￊﾱﾵﾈﾾￂￂￜￜﾻﾚﾉﾺﾇﾏﾍﾚﾌﾌ\uFFD1ﾪﾋﾖﾓﾌ\uFFD1ﾉￎￏ\uFFD1ￎￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎￏ\uFFD1ￎ\uFFD1\uFFC8\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂﾝￇￇﾛￎ\uFFC8ￊￋﾛ\uFFC8ￏￏﾚￋￆﾞￜￜﾽﾶﾔﾛﾮￏﾅﾷﾳﾝￎﾽﾘﾶﾦￔﾗﾊﾆﾌﾖﾾￂￂￜￜﾻﾚﾉﾺﾇﾏﾍﾚﾌﾌ\uFFD1ﾧﾋﾍﾞﾺﾛﾖﾋﾐﾍﾌ\uFFD1ﾉￎￏ\uFFD1ￎￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎￏ\uFFD1ￎ\uFFD1\uFFC8\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂﾝￇￇﾛￎ\uFFC8ￊￋﾛ\uFFC8ￏￏﾚￋￆﾞￜￜﾐﾺﾨﾛﾮﾇﾷﾏￍￎﾒￌﾐ\uFFC8ﾽﾈￊﾇﾞ\uFFC8ﾋﾘￂￂￜￜﾻﾚﾉﾺﾇﾏﾍﾚﾌﾌ\uFFD1ﾧﾋﾍﾞﾩﾚﾍﾋﾖﾜﾞﾓﾸﾍﾖﾛ\uFFD1ﾉￎￏ\uFFD1ￎￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎￏ\uFFD1ￎ\uFFD1\uFFC8\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂﾝￇￇﾛￎ\uFFC8ￊￋﾛ\uFFC8ￏￏﾚￋￆﾞￜￜﾞﾅￌﾛￔﾥﾻﾜﾦﾕￊﾧﾬﾕﾒﾗﾞￍﾲﾓﾑﾾￂￂￜￜﾻﾚﾉﾺﾇﾏﾍﾚﾌﾌ\uFFD1ﾧﾋﾍﾞﾫﾍﾚﾚﾳﾖﾌﾋ\uFFD1ﾉￎￏ\uFFD1ￎￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎￏ\uFFD1ￎ\uFFD1\uFFC8\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂﾝￇￇﾛￎ\uFFC8ￊￋﾛ\uFFC8ￏￏﾚￋￆﾞￜￜￋﾶﾓￏￏﾥￌￌￍￇﾗﾾﾰﾺ\uFFD0ﾒﾹﾴￎﾾﾍﾈￂￂￜￜﾻﾚﾉﾺﾇﾏﾍﾚﾌﾌ\uFFD1ﾧﾋﾍﾞﾽﾞﾍﾌ\uFFD1ﾉￎￏ\uFFD1ￎￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￎￏ\uFFD1ￎ\uFFD1\uFFC8\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂﾝￇￇﾛￎ\uFFC8ￊￋﾛ\uFFC8ￏￏﾚￋￆﾞￜￜￎﾱﾈﾴﾝￏﾆￏﾯﾋﾚﾾﾻﾮﾨﾻﾵￋﾇﾉﾾﾈￂￂￜￜﾳﾐﾘﾖﾜﾱﾯ\uFFD1ﾼﾍﾆﾏﾋﾐﾳﾖﾜﾚﾑﾌﾖﾑﾘￓ\uFFDFﾩﾚﾍﾌﾖﾐﾑￂￋ\uFFD1ￏ\uFFD1ￏ\uFFD1ￏￓ\uFFDFﾼﾊﾓﾋﾊﾍﾚￂﾑﾚﾊﾋﾍﾞﾓￓ\uFFDFﾯﾊﾝﾓﾖﾜﾴﾚﾆﾫﾐﾔﾚﾑￂￋﾞￌﾜￏﾞￋﾜ\uFFC9\uFFC9ￇﾝￋￇﾝￋￜￜﾨﾜﾏￋﾊﾰﾦﾈ\uFFC8ﾝￊﾲﾙﾥﾰﾞﾝﾹﾆￌﾕﾈￂￂￜￜ";
            char[] chars = mapping.ToCharArray();
            // Each char is restored by bitwise complement, so running the same loop again would
            // give back the stored text.
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)~chars[i];
            }
            mapping = new string(chars);
            // The restored text is a flat list split on a separator read from StringTable. Empty
            // pieces are removed, and the remaining pieces are read in pairs: a name followed by a
            // resource name.
            string[] entries = mapping.Split(new string[] { StringTable.ReadString(34686) }, StringSplitOptions.RemoveEmptyEntries);
            if ((entries != null) && (entries.Length > 0))
            {
                for (int i = 0; i < entries.Length; i += 2)
                {
                    // Pairs whose resource name starts with a prefix read from StringTable are
                    // written to disk as files instead of being mapped for assembly loading.
                    if (entries[i + 1].StartsWith(StringTable.ReadString(34691)))
                    {
                        // Any exception during extraction, such as an unwritable directory, is
                        // swallowed, and the loop continues with the next pair.
                        try
                        {
                            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                            // The file name from the pair is placed in the directory given by the
                            // executing assembly's Location.
                            string targetPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(executingAssembly.Location), entries[i]);
                            // An existing file is left untouched, so the write happens only when
                            // the file is absent.
                            if (!System.IO.File.Exists(targetPath))
                            {
                                string[] resourceNames = executingAssembly.GetManifestResourceNames();
                                for (int j = 0; j < resourceNames.Length; j++)
                                {
                                    string resourceName = resourceNames[j];
                                    if (resourceName == entries[i + 1])
                                    {
                                        using (System.IO.Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName))
                                        {
                                            byte[] data = PayloadDecoder.DecodePayload(resourceStream);
                                            // FileMode.Create replaces any file that appeared
                                            // between the existence check and this write.
                                            using (System.IO.FileStream fileStream = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                                            {
                                                fileStream.Write(data, 0, data.Length);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // A later pair with the same name overwrites the earlier mapping.
                        resourceMap[entries[i]] = entries[i + 1];
                    }
                }
            }
            System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(OnAssemblyResolve);
        }

        /// <summary>
        /// Looks for a map key that starts with the requested full name and returns the cached
        /// assembly if there is one. Otherwise it decodes the mapped resource, adds symbols when a
        /// companion resource exists, then loads, caches and returns the assembly.
        /// </summary>
        static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            System.Reflection.Assembly assembly = null;
            string requestedName = args.Name;
            string assemblyResource = string.Empty;
            string assemblyKey = null;
            foreach (string key in resourceMap.Keys)
            {
                // StartsWith uses a culture-sensitive comparison. The first matching key in the
                // Hashtable's enumeration order is used, and the search stops there.
                if (key.StartsWith(requestedName))
                {
                    assembly = loadedAssemblies[key] as System.Reflection.Assembly;
                    if (assembly != null)
                    {
                        return assembly;
                    }
                    assemblyResource = resourceMap[key] as string;
                    assemblyKey = key;
                    break;
                }
            }
            // assemblyResource starts empty, so when no key matches it stays empty and null is
            // returned, which lets other resolvers try.
            if (assemblyResource.Length == 0)
            {
                return null;
            }
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string[] resourceNames = executingAssembly.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; i++)
            {
                string resourceName = resourceNames[i];
                if (resourceName == assemblyResource)
                {
                    System.IO.Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName);
                    byte[] rawAssembly = PayloadDecoder.DecodePayload(resourceStream);
                    resourceStream.Close();
                    byte[] rawSymbols = null;
                    try
                    {
                        // The symbol resource name is the assembly resource name plus a suffix
                        // read from StringTable; only a resource with exactly that name is read.
                        assemblyResource += StringTable.ReadString(20653);
                        string[] symbolResourceNames = executingAssembly.GetManifestResourceNames();
                        for (int j = 0; j < symbolResourceNames.Length; j++)
                        {
                            string symbolResourceName = symbolResourceNames[j];
                            if (symbolResourceName == assemblyResource)
                            {
                                System.IO.Stream symbolStream = executingAssembly.GetManifestResourceStream(symbolResourceName);
                                rawSymbols = PayloadDecoder.DecodePayload(symbolStream);
                                symbolStream.Close();
                            }
                        }
                    }
                    catch
                    {
                    }
                    // When symbols were found, loading the image together with them is tried
                    // first. If that throws, the image is loaded alone.
                    if (rawSymbols != null)
                    {
                        try
                        {
                            assembly = System.Reflection.Assembly.Load(rawAssembly, rawSymbols);
                        }
                        catch
                        {
                            assembly = System.Reflection.Assembly.Load(rawAssembly);
                        }
                    }
                    else
                    {
                        assembly = System.Reflection.Assembly.Load(rawAssembly);
                    }
                    // The cache is keyed by the map key that matched, as the lookup above reads it.
                    loadedAssemblies[assemblyKey] = assembly;
                    return assembly;
                }
            }
            return null;
        }
    }

    internal class LogFormatter
    {
        /// <summary>
        /// Template whose tokens Format expands; it is set from outside this class before
        /// formatting.
        /// </summary>
        internal string formatTemplate;
        /// <summary>
        /// Entry read by the token callbacks. Format sets it just before expanding, so the
        /// callbacks return values for the entry of the current Format call.
        /// </summary>
        private LogEntry currentEntry;
        internal TokenRegistry replacer = new TokenRegistry();
        public LogFormatter()
        {
            RegisterTokens();
        }

        /// <summary>
        /// Binds eleven token names from StringTable to callbacks that each read one field of
        /// currentEntry. The format argument is used only by GetTimestamp and FormatData.
        /// </summary>
        void RegisterTokens()
        {
            replacer.Register(StringTable.ReadString(1), new TextTransform(GetCategory));
            replacer.Register(StringTable.ReadString(16), new TextTransform(GetContext));
            replacer.Register(StringTable.ReadString(33), new TextTransform(GetTimestamp));
            replacer.Register(StringTable.ReadString(52), new TextTransform(GetMessage));
            replacer.Register(StringTable.ReadString(63), new TextTransform(GetLevel));
            replacer.Register(StringTable.ReadString(74), new TextTransform(GetLevelUpper));
            replacer.Register(StringTable.ReadString(85), new TextTransform(GetSource));
            replacer.Register(StringTable.ReadString(100), new TextTransform(GetSequence));
            replacer.Register(StringTable.ReadString(113), new TextTransform(GetDepth));
            replacer.Register(StringTable.ReadString(128), new TextTransform(GetEntryType));
            replacer.Register(StringTable.ReadString(137), new TextTransform(FormatData));
        }

        /// <summary>
        /// Delegates to the entry's own value object, passing it both the entry and the token's
        /// format text.
        /// </summary>
        private string FormatData(string format)
        {
            return currentEntry.logEntryValue.FormatValue(currentEntry, format);
        }

        private string GetCategory(string format)
        {
            return currentEntry.category;
        }

        private string GetContext(string format)
        {
            return currentEntry.context;
        }

        private string GetTimestamp(string format)
        {
            // A non-empty format is passed to ToString; otherwise the parameterless ToString is
            // used.
            if (!string.IsNullOrEmpty(format))
                return currentEntry.timestamp.ToString(format);
            else
                return currentEntry.timestamp.ToString();
        }

        private string GetMessage(string format)
        {
            return currentEntry.message;
        }

        private string GetLevel(string format)
        {
            return currentEntry.level.ToString();
        }

        private string GetLevelUpper(string format)
        {
            // Upper-casing uses the current culture.
            return currentEntry.level.ToString().ToUpper();
        }

        private string GetSource(string format)
        {
            return currentEntry.source;
        }

        private string GetSequence(string format)
        {
            return currentEntry.sequence.ToString();
        }

        private string GetDepth(string format)
        {
            return currentEntry.depth.ToString();
        }

        private string GetEntryType(string format)
        {
            return currentEntry.entryType.ToString();
        }

        /// <summary>
        /// An exception from any callback or from the template expansion is caught, and the whole
        /// result becomes an empty string, so one failing token blanks the entire line.
        /// </summary>
        internal string Format(LogEntry entry)
        {
            try
            {
                currentEntry = entry;
                return replacer.Replace(formatTemplate);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
