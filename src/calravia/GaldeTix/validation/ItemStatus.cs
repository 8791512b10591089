/*
 * Defines status entries that each carry a source key and a message. They form a hierarchy of
 * Error, Warning and Info kinds, with internal and dependent subkinds, and callers tell these
 * apart by runtime type.
 */
namespace calravia.GaldeTix.validation
{
    public class ItemStatus
    {
        private string _sourceKey;
        private string _msg;
        public string SourceKey
        {
            get { return _sourceKey; }
            set { _sourceKey = value; }
        }
        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
        public ItemStatus(string sourceKey, string msg)
        {
            _sourceKey = sourceKey;
            _msg = msg;
        }

        /// <summary>
        /// Equality needs the exact same runtime type and the same SourceKey, and Msg is ignored.
        /// Two ErrorInternal entries with key "5" are equal even with different messages. An
        /// ErrorInternal and an ErrorDependent with key "5" are not equal. List.IndexOf relies on
        /// this to replace older entries.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The "as" test rejects null and any object that is not an ItemStatus before the casts
            // below.
            if (obj as ItemStatus == null) return false;
            if (obj.GetType() != this.GetType()) return false;
            return this.SourceKey == (obj as ItemStatus).SourceKey;
        }
    }

    public class Error : ItemStatus
    {
        public Error(string sourceKey, string msg) : base(sourceKey, msg) { }
    }
    public class ErrorInternal : Error
    {
        public ErrorInternal(string sourceKey, string msg) : base(sourceKey, msg) { }
    }
    public class ErrorDependent : Error
    {
        public ErrorDependent(string sourceKey, string msg) : base(sourceKey, msg) { }
    }

    public class Warning : ItemStatus
    {
        public Warning(string sourceKey, string msg) : base(sourceKey, msg) { }
    }
    public class WarningDependent : Warning
    {
        public WarningDependent(string sourceKey, string msg) : base(sourceKey, msg) { }
    }
    public class WarningInternal : Warning
    {
        public WarningInternal(string sourceKey, string msg) : base(sourceKey, msg) { }
    }

    public class Info : ItemStatus
    {
        public Info(string sourceKey, string msg) : base(sourceKey, msg) { }
    }
}
