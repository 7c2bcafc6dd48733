/*
 * Keeps BoolEntryData's storage and one-byte form but overrides the named text to show one of two
 * pooled labels. The base FormatValue calls FormatNamed, so that output changes too.
 */
using LogicNP.CryptoLogger;

namespace Logging {
    sealed class BoolLabelEntryData : BoolEntryData {
        public BoolLabelEntryData() {
        }

        internal override string FormatNamed(
                LogEntry entry) {
            return XmlSettings.EncodeTitle(entry.title) +
                StringPool.ReadPooledString(8596) +
                (Value
                    ? StringPool.ReadPooledString(8601)
                    : StringPool.ReadPooledString(5221));
        }
    }
}
