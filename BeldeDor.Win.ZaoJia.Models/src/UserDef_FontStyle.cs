/*
 * Holds a font description (name, size and four style flags); each setter stores the value, then
 * calls the base OnPropertyChanged with that property's name.
 */
namespace BeldeDor.Win.ZaoJia.Models
{
	public class UserDef_FontStyle : ModelBase
	{
		private string _name;
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
				// Notification fires on every assignment, even when the value is unchanged,
				// because no comparison precedes it.
				base.OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// No range check, so zero or negative sizes are stored and reported.
		/// </summary>
		private float _size;
		public float Size
		{
			get
			{
				return this._size;
			}
			set
			{
				this._size = value;
				base.OnPropertyChanged("Size");
			}
		}

		private bool _bold;
		public bool Bold
		{
			get
			{
				return this._bold;
			}
			set
			{
				this._bold = value;
				base.OnPropertyChanged("Bold");
			}
		}

		private bool _underline;
		public bool Underline
		{
			get
			{
				return this._underline;
			}
			set
			{
				this._underline = value;
				base.OnPropertyChanged("Underline");
			}
		}

		private bool _italic;
		public bool Italic
		{
			get
			{
				return this._italic;
			}
			set
			{
				this._italic = value;
				base.OnPropertyChanged("Italic");
			}
		}

		private bool _strikeout;
		public bool Strikeout
		{
			get
			{
				return this._strikeout;
			}
			set
			{
				this._strikeout = value;
				// Names are literal strings, so renaming a property requires updating its string
				// too.
				base.OnPropertyChanged("Strikeout");
			}
		}
	}

}
