/*
 * Holds the display state of an item (text, icons, bold, italic, font color, tooltip) and raises
 * PresentationModified each time one of these values is set, even when the new value equals the
 * old one. Equality is built on the hash code: GetHashCode sums the icon indexes and the text
 * hash, and Equals first requires equal hash codes and then, for other instances of this class,
 * compares every presentation value. Because the hash code depends on values that can be changed
 * after creation, changing an object while it sits in a hash-based collection makes it unfindable
 * there.
 */
using System;
using System.ComponentModel;

using Services.DomainViewModel.SystemEvents;

using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel
{
	[Serializable]
	public class PresentableViewModel : IPresentableViewModel, IEquatable<IPresentableViewModel>
	{

		#region Overrides

		/// <summary>
		/// https://msdn.microsoft.com/en-us/library/336aedhh.aspx
		/// </summary>
		public override int GetHashCode()
		{
			int hashKeyResult = 0;
			// Trace: IconIndex 2 and SelectedIconIndex 3 add 5 to the text hash; the swapped pair
			// (3,2) gives the same sum, and Equals tells them apart by comparing the fields.
			hashKeyResult += this.IconIndex.GetHashCode();
			hashKeyResult += this.SelectedIconIndex.GetHashCode();
			if (text != null)
				hashKeyResult += this.Text.GetHashCode();
			return hashKeyResult;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

		    // Any other object type, including a non-null object that is not a presentable model,
		    // is unequal.
		    var objAsPresenter = obj as IPresentableViewModel;
		    if (objAsPresenter != null)
				return Equals((IPresentableViewModel)objAsPresenter);
			else
				return false;
		}

		#endregion

		

		#region Fields

		string text = String.Empty;
		bool bold = false;
		bool italic = false;
		int fontColor = 0;
		string tooltipText = String.Empty;
		int iconIndex = 0;
		int selectedIconIndex = 0;

		#endregion

		#region Properties

		[Browsable(false)]
		public int IconIndex
		{
			get
			{
				return iconIndex;
			}
			set
			{
				// Setting IconIndex also overwrites SelectedIconIndex, so when the two should
				// differ, set IconIndex first and SelectedIconIndex after it.
				iconIndex = value;
				selectedIconIndex = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		[Browsable(false)]
		public int SelectedIconIndex
		{
			get
			{
				return selectedIconIndex;
			}
			set
			{
				selectedIconIndex = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		[Browsable(false)]
		public virtual string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		public bool Equals(IPresentableViewModel other)
		{
			if (other == null)
				return false;

			// Hash codes must match; models of this class also compare every presentation value.
			if (GetHashCode() != other.GetHashCode())
				return false;
			// GetHashCode is virtual, so the check above already uses a subclass's full hash code.
			var otherModel = other as PresentableViewModel;
			if (otherModel == null)
				return true;
			return IconIndex == otherModel.IconIndex
				&& SelectedIconIndex == otherModel.SelectedIconIndex
				&& string.Equals(Text, otherModel.Text)
				&& Bold == otherModel.Bold
				&& Italic == otherModel.Italic
				&& FontColor == otherModel.FontColor
				&& string.Equals(TooltipText, otherModel.TooltipText);
		}

		[Browsable(false)]
		public bool Bold
		{
			get
			{
				return bold;
			}
			set
			{
				bold = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		[Browsable(false)]
		public bool Italic
		{
			get
			{
				return italic;
			}
			set
			{
				italic = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		[Browsable(false)]
		public int FontColor
		{
			get
			{
				return fontColor;
			}
			set
			{
				fontColor = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		[Browsable(false)]
		public string TooltipText
		{
			get
			{
				return tooltipText;
			}
			set
			{
				tooltipText = value;
				if (PresentationModified != null)
					PresentationModified(this, new PresentationAlteredEvent(this as IViewModel));
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised by every presentation setter after the value is stored.
		/// </summary>
		public event EventHandler<PresentationAlteredEvent> PresentationModified;

		#endregion
	}
}
