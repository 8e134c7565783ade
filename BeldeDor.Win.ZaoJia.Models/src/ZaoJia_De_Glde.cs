/*
 * Holds one link row: an int id, key and name, an int mark and order, the linked id as text, and a
 * replacement name and basis, all plain properties with no checks.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
	public class ZaoJia_De_Glde
	{
		private int entryId;

		private string recordKey;

		private string entryName;

		private int linkMark;

		/// <summary>
		/// Stored as text while EntryId is an int, so comparing the two needs parsing, and the
		/// caller must handle null or malformed values.
		/// </summary>
		private string linkedEntryId;

		private int linkOrder;

		private string replacementName;

		private string replacementBasis;

		public int EntryId
		{
			get => entryId;
			set => entryId = value;
		}

		public string RecordKey
		{
			get => recordKey;
			set => recordKey = value;
		}

		public string EntryName
		{
			get => entryName;
			set => entryName = value;
		}

		public int LinkMark
		{
			get => linkMark;
			set => linkMark = value;
		}

		public string LinkedEntryId
		{
			get => linkedEntryId;
			set => linkedEntryId = value;
		}

		public int LinkOrder
		{
			get => linkOrder;
			set => linkOrder = value;
		}

		public string ReplacementName
		{
			get => replacementName;
			set => replacementName = value;
		}

		public string ReplacementBasis
		{
			get => replacementBasis;
			set => replacementBasis = value;
		}

		public ZaoJia_De_Glde()
		{
		}
	}
}
