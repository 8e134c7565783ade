/*
 * Stores one tree row (key, code, level number, ordering value, and element code and name) as
 * plain pass-through properties with no checks, built on ModelBase.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
	public class ZaoJia_De_Detree : ModelBase
	{
		private string recordKey;

		private string debh;

		private int levelNo;

		/// <summary>
		/// Double, so an ordering value such as 1.5 is held as set.
		/// </summary>
		private double serialNo;

		private string elementCode;

		private string elementName;

		public string DekID
		{
			get => recordKey;
			set => recordKey = value;
		}

		public string Debh
		{
			get => debh;
			set => debh = value;
		}

		public int Fbcch
		{
			get => levelNo;
			set => levelNo = value;
		}

		public double Sjxh
		{
			get => serialNo;
			set => serialNo = value;
		}

		public string Zjh
		{
			get => elementCode;
			set => elementCode = value;
		}

		public string ZjMc
		{
			get => elementName;
			set => elementName = value;
		}

		public ZaoJia_De_Detree()
		{
		}
	}
}
