/*
 * Holds one row of item data as settable properties, each passing straight through to a private
 * field with no checks, so null strings and any Flag or Quantity value are kept as given.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
	public class ZaoJia_De_Bzf
	{
		private string itemCode;

		private string standardCode;

		private string recordKey;

		private string unit;

		private int flag;

		private string category;

		private string itemName;

		/// <summary>
		/// Decimal, so quantities keep exact base-ten digits, and an unset row reads zero.
		/// </summary>
		private decimal quantity;

		private string subItemCode;

		public string ItemCode
		{
			get => itemCode;
			set => itemCode = value;
		}

		public string StandardCode
		{
			get => standardCode;
			set => standardCode = value;
		}

		public string RecordKey
		{
			get => recordKey;
			set => recordKey = value;
		}

		public string Unit
		{
			get => unit;
			set => unit = value;
		}

		public int Flag
		{
			get => flag;
			set => flag = value;
		}

		public string Category
		{
			get => category;
			set => category = value;
		}

		public string ItemName
		{
			get => itemName;
			set => itemName = value;
		}

		public decimal Quantity
		{
			get => quantity;
			set => quantity = value;
		}

		public string SubItemCode
		{
			get => subItemCode;
			set => subItemCode = value;
		}

		public ZaoJia_De_Bzf()
		{
		}
	}
}
