/*
 * Loads an assembly kept as a manifest resource of the executing assembly under that assembly's
 * own simple name, decoding its bytes with ComplementDecoder before Assembly.Load. Once
 * RegisterResourceResolver has run, resource lookups the runtime cannot satisfy get that loaded
 * assembly when it holds a resource of the requested name.
 */
using System;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace Logging
{
    internal sealed class EmbeddedAssemblyLoader
    {
        private static readonly Assembly embeddedAssembly;

        static EmbeddedAssemblyLoader() {
            if (embeddedAssembly != null)
                return;
            var assembly = Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name;
            foreach(var resourceName in assembly.GetManifestResourceNames()) {
                if (assemblyName == resourceName) {
                    Stream stream = assembly.GetManifestResourceStream(assemblyName);
                    byte[] assemblyBytes = App.Logging.ComplementDecoder.Decode(stream);
                    embeddedAssembly = Assembly.Load(assemblyBytes);
                    break;
                }
            }
        }
    
    	internal static void RegisterResourceResolver()
    	{
    		AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
    	}
    	
    	private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
    	{
    		// Stays null when no matching resource exists, so the handler returns null and other
    		// resolvers or the default failure apply.
    		if (embeddedAssembly == null)
    			return null;
            foreach(string n in embeddedAssembly.GetManifestResourceNames()) {
    			if (n == args.Name)
    				 return embeddedAssembly;
    		}
    		return null;
        }
    }
}
