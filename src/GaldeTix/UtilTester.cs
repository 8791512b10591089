/*
 * Console entry point that fills a NodeListStatus with two NodeStatus entries carrying internal
 * and dependent warnings and errors. It then calls HasErrors and HasWarnings and discards both
 * results, so it only drives the calls.
 */
using System;
using System.Net.Cache;
using System.Net.NetworkInformation;
using calravia;
using calravia.GaldeTix;
using calravia.common.utils.commandline;
using calravia.common.Exceptions;
using calravia.GaldeTix.validation;
using System.Management;

namespace GaldeTix
{
    class UtilTester
	{
		 [STAThread]
        static void Main(string[] args)
        {
        	NodeListStatus stat =  new NodeListStatus();
			NodeStatus status1 = new NodeStatus("nome nodo 1");
			status1.AddWarningInternal("key1", "INTwarn1");
			status1.AddWarningDependent("key3", "DEPwarn1");
			status1.AddErrorInternal("key1", "INTerr1");
			status1.AddErrorDependent("key1", "DEPerr1");
			// Same key and message as the line above, so this adds a duplicate dependent error for
			// key1.
			status1.AddErrorDependent("key1", "DEPerr1");
			stat.AddNodeStatus(status1);
			
			NodeStatus status2 = new NodeStatus("nome nodo 2");
			status2.AddWarningInternal("key1", "INTwarn1");
			status2.AddErrorInternal("key1", "DEPwarn1");
			stat.AddNodeStatus(status2);
			
			stat.HasErrors();
			stat.HasWarnings();
			
        }
    }
}
