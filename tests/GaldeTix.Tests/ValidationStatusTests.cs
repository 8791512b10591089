/*
 * Specifies how NodeStatus stores statuses and how NodeListStatus sums them up over its nodes.
 * Errors and warnings are added by key into internal and dependent groups, and infos are added by
 * key. Adding the same type and key again replaces the message in place. ResetDependent clears
 * only the dependent groups. ToString prints the name and the counts as name:E=n,W=n,I=n. Item
 * queries take an int and match keys against its decimal text.
 */
using calravia.GaldeTix.validation;
using Xunit;

namespace GaldeTix.Tests
{
    public class ValidationStatusTests
    {
        [Fact]
        public void SameTypeAndKeyReplacesInPlaceWhileErrorAndWarningStayApart()
        {
            NodeStatus node = new NodeStatus("node");
            node.AddErrorInternal("1", "first");
            node.AddErrorDependent("1", "dependent");
            node.AddWarningInternal("1", "warning");
            // The second internal error with key "1" replaces "first" at index 0. The dependent
            // error with the same key stays separate, so E=2, and the warning is counted apart as
            // W=1.
            node.AddErrorInternal("1", "second");

            Assert.Equal(2, node.Errors.Count);
            Assert.Equal("second", node.ErrorsInternal[0].Msg);
            // Errors lists the internal entry first, so index 0 holds "second".
            Assert.Equal("second", node.Errors[0].Msg);
            Assert.Single(node.ErrorsDependent);
            Assert.Single(node.Warnings);
            Assert.Equal("node:E=2,W=1,I=0", node.ToString());
        }

        [Fact]
        public void ResetDependentKeepsInternalStatuses()
        {
            NodeStatus node = new NodeStatus("node");
            node.AddErrorInternal("1", "internal error");
            node.AddErrorDependent("2", "dependent error");
            node.AddWarningInternal("3", "internal warning");
            node.AddWarningDependent("4", "dependent warning");
            node.AddInfo("5", "info");

            // Starting from E=2,W=2,I=1, only the dependent error and the dependent warning are
            // removed, and the info stays.
            node.ResetDependent();
            Assert.Equal("node:E=1,W=1,I=1", node.ToString());
            Assert.Empty(node.ErrorsDependent);
            Assert.Empty(node.WarningsDependent);

            // ResetAll clears every group, including infos.
            node.ResetAll();
            Assert.Equal("node:E=0,W=0,I=0", node.ToString());
        }

        [Fact]
        public void ItemQueriesMatchTheKeyAsDecimalTextAndGiveTheFirstMessage()
        {
            NodeStatus node = new NodeStatus("node");
            node.AddErrorInternal("7", "internal");
            node.AddErrorDependent("7", "dependent");
            // "07" is not matched by 7, because 7 is compared as the text "7". So
            // ItemHasWarning(7) stays false until a warning with key "7" is added.
            node.AddWarningDependent("07", "padded");
            string msg;

            // Both errors have key 7; msg gets the message of the internal one, which was added
            // first.
            Assert.True(node.ItemHasError(7, out msg));
            Assert.Equal("internal", msg);
            Assert.False(node.ItemHasError(8, out msg));
            // When nothing matches, msg is set to an empty string.
            Assert.Equal("", msg);
            Assert.False(node.ItemHasWarning(7, out msg));
            node.AddWarningInternal("7", "warning");
            Assert.True(node.ItemHasWarning(7, out msg));
            Assert.Equal("warning", msg);
        }

        [Fact]
        public void NodeListReportsErrorsAndWarningsOverItsNodes()
        {
            NodeListStatus list = new NodeListStatus();
            NodeStatus clean = new NodeStatus("clean");
            clean.AddInfo("1", "info");
            list.AddNodeStatus(clean);
            // A node that carries only infos counts as neither error nor warning.
            Assert.True(list.HasNoErrorOrWarnings());

            NodeStatus warned = new NodeStatus("warned");
            warned.AddWarningInternal("1", "warning");
            list.AddNodeStatus(warned);
            Assert.True(list.HasWarnings());
            Assert.False(list.HasErrors());
            Assert.False(list.HasNoErrorOrWarnings());

            NodeStatus failed = new NodeStatus("failed");
            failed.AddErrorDependent("1", "error");
            list.AddNodeStatus(failed);
            // Adding the same node twice keeps both entries, giving a count of 3.
            // GetNodesWithErrors still returns that node only once.
            list.AddNodeStatus(failed);
            Assert.Equal(3, list.NodesStatus.Count);
            Assert.True(list.HasErrors());
            Assert.Same(failed, Assert.Single(list.GetNodesWithErrors()));
            Assert.Same(warned, Assert.Single(list.GetNodesWithWarnings()));
        }
    }
}
