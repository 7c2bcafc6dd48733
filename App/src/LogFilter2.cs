/*
 * A base log filter that subclasses specialise by overriding IsMatch. Matches passes the IsMatch
 * result through for the default MatchMode and inverts it for any other mode. The mode and the
 * Enabled flag round-trip through XML attributes, and Clone copies them into a new instance of the
 * same runtime type.
 */
using System;
using System.Xml;

namespace App {
	public class LogFilter2 {
		PolarityMode filterType;
		internal bool Enabled;

		public LogFilter2() {
		}

		[System.ComponentModel.Category("Match Mode")]
		public PolarityMode MatchMode {
			get { return filterType; }
			set { filterType = value; }
		}

		internal bool Matches(LogEntry packet) {
			bool match = IsMatch(packet);

			if(filterType == default(PolarityMode))
				return match;

			return !match;
		}

		public virtual bool IsMatch(LogEntry packet) {
			return false;
		}

		public virtual void SaveToXml(XmlNode node) {
			string assemblyQualifiedName = null;
			Type type = GetType();

			// Filter types from this assembly are saved by short name only, and all other types by
			// their assembly-qualified name.
			if(type.Assembly.Equals(typeof(LogFilter2).Assembly))
				assemblyQualifiedName = type.Name;
			else
				assemblyQualifiedName = type.AssemblyQualifiedName;

			LogHelper.AppendAttribute(node, StringTable.ReadString(4292), assemblyQualifiedName);
			LogHelper.AppendAttribute(node, StringTable.ReadString(29680), filterType);
			LogHelper.AppendAttribute(node, StringTable.ReadString(15811), Enabled);
		}

		public virtual void LoadFromXml(XmlNode node) {
			filterType = LogHelper.ReadAttribute<PolarityMode>(node, StringTable.ReadString(29680), filterType);
			Enabled = LogHelper.ReadAttribute(node, StringTable.ReadString(15811), Enabled);
		}

		internal LogFilter2 Clone() {
			// The subclass needs a public parameterless constructor, and a subclass with extra
			// state has to override CopyFrom to carry that state into the copy.
			LogFilter2 filter = Activator.CreateInstance(GetType()) as LogFilter2;

			filter.CopyFrom(this);

			return filter;
		}

		internal virtual void CopyFrom(LogFilter2 filter) {
			Enabled = filter.Enabled;
			filterType = filter.filterType;
		}
	}
}
