/*
 * Optional interfaces that a third-party object can implement to be handed the target FlowDocument
 * or the MMDPrinter.
 */
using System.Windows;
using System.Windows.Documents;
using Draverio.MarkDown.View;
using Draverio.MarkDown.View.Booster;

namespace Draverio.MarkDown.Core
{
	public interface IMMDTPObject_GiveMeFlowDocument
	{
		void SetFlowDocument(FlowDocument flowdoc);
	}

	public interface IMMDTPObject_GiveMePrinter
	{
		void SetPrinter(MMDPrinter printer);
	}
}
