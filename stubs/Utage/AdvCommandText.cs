// Stand-in for the Utage story engine: Utage.AdvCommandText (a row with no command: a page of text shown in the message window).
namespace Utage
{
	internal class AdvCommandText : AdvCommand
	{
		readonly string text;

		internal AdvCommandText(StringGridRow row) : base(row)
		{
			text = ParseCell<string>(AdvColumnName.Text);
		}

		public override void DoCommand(AdvEngine engine)
		{
			engine.Page.ShowText(text);
		}
	}
}
