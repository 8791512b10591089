/*
 * Collects NodeStatus objects for many nodes and reports whether any of them carry errors or
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace calravia.GaldeTix.validation
{
    public class NodeListStatus
    {
        private List<NodeStatus> _nodes = new List<NodeStatus>();
        /// <summary>
        /// Returns the live list, so callers can change it without going through AddNodeStatus.
        /// </summary>
        public List<NodeStatus> NodesStatus { get { return _nodes; } }

        /// <summary>
        /// IndexOf uses NodeStatus equality, which is reference identity here. Adding the same
        /// object again keeps a single entry, while a new object with the same Key is appended.
        /// </summary>
        public void AddNodeStatus(NodeStatus node)
        {
            int index = _nodes.IndexOf(node);
            if (index != -1) _nodes[index] = node;
            else _nodes.Add(node);
        }

        public bool HasErrors()
        {
            try
            {
                // Each node's Errors builds a fresh list per call, and it counts both internal and
                // dependent errors.
                return _nodes.Where(n => n.Errors.Count > 0).Count() > 0;
            }
            catch (Exception)
            {
                throw;
            }
        }
        public bool HasWarnings()
        {
            try
            {
                return _nodes.Where(n => n.Warnings.Count > 0).Count() > 0;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// The returned list is new, but the NodeStatus objects in it are shared with this
        /// collection.
        /// </summary>
        public List<NodeStatus> GetNodesWithErrors()
        {
            var nodes = _nodes.Where(n => n.Errors.Count > 0);
            return nodes.ToList<NodeStatus>();
        }
        public List<NodeStatus> GetNodesWithWarnings()
        {
            var nodes = _nodes.Where(n => n.Warnings.Count > 0);
            return nodes.ToList<NodeStatus>();
        }
        /// <summary>
        /// Only errors and warnings count; Infos never affect the result.
        /// </summary>
        public bool HasNoErrorOrWarnings()
        {
            return !HasWarnings() && !HasErrors();
        }
    }
}
