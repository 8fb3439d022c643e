/*
 * Failure preprocessor for transactions: it deletes warnings and lets the transaction continue,
 * but rolls it back as soon as a severity other than Warning is met.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BelviLix.Plugins.Revit.BL
{
	public class PreprocessFailure : IFailuresPreprocessor
	{
		public FailureProcessingResult PreprocessFailures(FailuresAccessor a)
		{
			IList<FailureMessageAccessor> failList = a.GetFailureMessages();

			foreach (FailureMessageAccessor failure in failList)
			{
				FailureDefinitionId failId = failure.GetFailureDefinitionId();
				// Severity is read from the accessor as a whole, so every message in the loop sees
				// the same value.
				FailureSeverity failSeverity = a.GetSeverity();

				if (failSeverity == FailureSeverity.Warning)
					a.DeleteWarning(failure);
				else
					return FailureProcessingResult.ProceedWithRollBack;
			}

			return FailureProcessingResult.Continue;
		}
	}
}
