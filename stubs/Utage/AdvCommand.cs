// Stand-in for the Utage story engine: Utage.AdvCommand (one scenario command made from a sheet row).
namespace Utage
{
	public abstract class AdvCommand
	{
		readonly StringGridRow row;

		protected AdvCommand(StringGridRow row)
		{
			this.row = row;
		}

		public T ParseCell<T>(AdvColumnName name)
		{
			return row.ParseCell<T>(name.ToString());
		}

		public abstract void DoCommand(AdvEngine engine);
	}
}
