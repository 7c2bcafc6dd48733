// Stand-in for the licensing library the viewer imports (the maker's product, which no registry
// serves). It holds only the members the viewer calls and always refuses: no licence is ever found,
// every licence code is an evaluation that is over, and the evaluation dialog always answers false.
namespace LogicNP.CryptoLicensing {
    public enum LicenseStorageMode { ToRegistry }
    public enum EvaluationDialogPane { }

    public class CryptoLicense {
        public CryptoLicense(LicenseStorageMode storageMode, string key) { }
        public string LicenseCode { get; set; }
        public int MaxUsageDays { get { return 0; } }
        public int CurrentUsageDays { get { return 0; } }
        public bool Load() { return false; }
        public bool IsEvaluationLicense() { return true; }
        public bool IsEvaluationExpired() { return true; }
        public bool ShowEvaluationInfoDialog(string title, string text) { return false; }
        public bool ShowEvaluationInfoDialog(string title, string text, EvaluationDialogPane pane) { return false; }
    }
}
