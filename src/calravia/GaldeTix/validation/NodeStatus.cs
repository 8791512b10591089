/*
 * Keeps the status entries for one node in a single ItemStatus list. The Add methods wrap a key
 * and message in a specific subtype and route it through AddStatus. The typed getters filter that
 * list by runtime type on each call. ResetDependent drops only dependent errors and warnings, so
 * internal entries and infos remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace calravia.GaldeTix.validation
{
    public class NodeStatus
    {
        /// <summary>
        /// Insertion order is kept, and a replaced entry keeps its original position.
        /// </summary>
        private readonly List<ItemStatus> _status = new List<ItemStatus>();
        public string Key { get; set; }
        
        public NodeStatus() { }

        public NodeStatus(string key) { Key = key; }
        
        
        /// <summary>
        /// Errors includes ErrorInternal and ErrorDependent because both derive from Error. Each
        /// call builds a new list, so editing it does not change _status.
        /// </summary>
        public List<Error> Errors { get { return _status.Where(n => n is Error).Select(n => n as Error).ToList<Error>(); } }
        public List<ErrorInternal> ErrorsInternal { get { return _status.Where(n => n is ErrorInternal).Select(n => n as ErrorInternal).ToList<ErrorInternal>(); } }
        public List<ErrorDependent> ErrorsDependent { get { return _status.Where(n => n is ErrorDependent).Select(n => n as ErrorDependent).ToList<ErrorDependent>(); } }

        public List<Warning> Warnings { get { return _status.Where(n => n is Warning).Select(n => n as Warning).ToList<Warning>(); } }
        public List<WarningInternal> WarningsInternal { get { return _status.Where(n => n is WarningInternal).Select(n => n as WarningInternal).ToList<WarningInternal>(); } }
        public List<WarningDependent> WarningsDependent { get { return _status.Where(n => n is WarningDependent).Select(n => n as WarningDependent).ToList<WarningDependent>(); } }
        public List<Info> Infos { get { return _status.Where(n => n is Info).Select(n => n as Info).ToList<Info>(); } }

        /// <summary>
        /// IndexOf uses ItemStatus.Equals, so an entry with the same runtime type and SourceKey is
        /// overwritten in place. For example, AddErrorInternal("3","a") then
        /// AddErrorInternal("3","b") leaves one entry with message "b". AddErrorDependent("3","c")
        /// then adds a second entry.
        /// </summary>
        private void AddStatus(ItemStatus s)
        {
            int index = _status.IndexOf(s);
            if (index != -1) _status[index] = s;
            else _status.Add(s);
        }
        public void AddErrorInternal(string key, string msg)
        {
            ItemStatus status = new ErrorInternal(key, msg);
            AddStatus(status);
        }
        public void AddErrorDependent(string key, string msg)
        {
            ItemStatus status = new ErrorDependent(key, msg);
            AddStatus(status);
        }
       
        public void AddWarningInternal(string key, string msg)
        {
            ItemStatus status = new WarningInternal(key, msg);
            AddStatus(status);
        }
        public void AddWarningDependent(string key, string msg)
        {
            ItemStatus status = new WarningDependent(key, msg);
            AddStatus(status);
        }

        public void AddInfo(string key, string msg)
        {
            ItemStatus status = new Info(key, msg);
            AddStatus(status);
        }

        public void ResetAll()
        {
            _status.Clear();
        }
        /// <summary>
        /// Internal errors, internal warnings and infos survive, so only dependent results need
        /// recomputing.
        /// </summary>
        public void ResetDependent()
        {
            _status.RemoveAll(item => item is ErrorDependent || item is WarningDependent);
        }

        public override string ToString()
        {
            // For example, key "N1" with one internal error, one dependent warning and no infos
            // gives "N1:E=1,W=1,I=0".
            return string.Format("{0}:E={1},W={2},I={3}", Key, Errors.Count, Warnings.Count, Infos.Count);
        }

        /// <summary>
        /// SourceKey is compared with id's decimal text, so matching keys must be stored like "12".
        /// The message of the first match in insertion order is returned, and msg stays empty when
        /// nothing matches.
        /// </summary>
        public bool ItemHasError(int id, out string msg)
        {
            msg = string.Empty;
            List<Error> errors = _status.Where(n => n is Error && n.SourceKey == id.ToString()).Select(n => n as Error).ToList<Error>();
            if( errors.Count > 0)
            {
                msg = errors[0].Msg;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Works like ItemHasError, but over Warning entries of either subkind.
        /// </summary>
        public bool ItemHasWarning(int id, out string msg)
        {
            msg = string.Empty;
            List<Warning> errors = _status.Where(n => n is Warning && n.SourceKey == id.ToString()).Select(n => n as Warning).ToList<Warning>();
            if (errors.Count > 0)
            {
                msg = errors[0].Msg;
                return true;
            }
            return false;

        }
    }

}
