/*
 * A question paired with its answer, held as a plain value.
 */
namespace RalviLin.Mobile
{
	public struct GlossaryElement
	{
		public string Question;
		public string Answer;
	}
}
