using calravia.common.Logging;
using calravia.common.Exceptions;
using calravia.common.utils;

namespace calravia.common.utils.commandline.testcase
{
	/// <summary>
	/// Verification test case for ArgumentsParser
	/// 
	/// ArgumentsParser: Ogni oggetto di questa classe è un caso di test
	/// da specificare in un file di input tipo database.
	/// Il file di input contiene gli oggetti di questi casi di test da utilizzare.
	/// </summary>
	public class ArgTestCase
	{	
		public int ExitValueExpected { get; private set; }
		public string Arguments { get; private set; }
        public string Description { get; private set; }

		/// <summary>
		/// Parameter order is exit value, description, then the argument string, which differs from
		/// the property order. Swapping the two strings still compiles.
		/// </summary>
		public ArgTestCase(int exitValExpected, string descr, string cmdArgs)
		{
			ExitValueExpected = exitValExpected;
            Arguments = cmdArgs;
            Description = descr;
		}



	}
}
