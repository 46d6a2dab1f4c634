/*
 * Declares one Do operation that writes a reclamation file from check results, given configuration
 * and a log.
 */
using System.Collections.Generic;
using CheckGemaStatementsLib.Models;
using GalsaLin.Logging;

namespace CheckGemaStatements.BusinessLogic
{
	interface IReclamation
	{
		void Do(IEnumerable<CheckGemaNaResultItem> checkList, string fileName, bool useGemaEventDescriptionIfPossible, Configuration configuration, Log log);
	}
}
