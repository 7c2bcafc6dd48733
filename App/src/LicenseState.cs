/*
 * Keeps one process-wide CryptoLicensing license in static fields. The static constructor loads it
 * from registry storage and otherwise assigns a license code read from StringTable. The other
 * methods query it for evaluation state and remaining trial days.
 */
namespace App {
    using System;
    using LogicNP;
    using System.Windows.Forms;
    using LogicNP.CryptoLicensing;
    internal class LicenseState {
        internal static CryptoLicense license;
        internal static string statusMessage;
        static LicenseState() {
            statusMessage = string.Empty;
            string key = StringTable.ReadString(30297);
            string lic = StringTable.ReadString(30459);
            license = new CryptoLicense(LicenseStorageMode.ToRegistry, key);
            if (!license.Load()) {
                license.LicenseCode = lic;
            }
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static DateTime GetTrialExpiryDate() {
            // Remaining days are clamped to 0..20. For example, 30 maximum and 5 used gives 25,
            // capped to 20 days from now.
            int n = (license.MaxUsageDays - license.CurrentUsageDays);
            if (n < 0) {
                n = 0;
            }
            if (n > 20) {
                n = 20;
            }
            return DateTime.Now.AddDays(n);
        }

        internal static bool IsEvaluation() {
            return license.IsEvaluationLicense();
        }

        internal static bool IsTrialExpired() {
            return license.IsEvaluationExpired();
        }

        internal static string GetStatusMessage() {
            // The message is cached only once non-empty, so a non-evaluation license re-checks on
            // every call.
            if (0 == statusMessage.Length) {
                statusMessage = string.Empty;
                if (IsEvaluation()) {
                    statusMessage += StringTable.ReadString(30264);
                }
            }
            return statusMessage;
        }
    }
}
