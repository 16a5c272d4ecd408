/*
 * Abstract base for items shown in a tree: adds a data payload, a model type and default handlers
 * for user actions to the presentation state. A click publishes a system event whose subject is
 * the clicked subject followed by the model type name, with the item itself attached, so
 * subscribers can filter by type. Hash code and equality extend the base presentation comparison
 * with ModelType and Data. Disposing calls DetachSubscriptions once, giving subclasses one place
 * to release their subscriptions.
 */
using System;
using System.ComponentModel;
using System.Text;
using Common.Utilities;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.DomainViewModel.Interfaces;
using Services;

namespace IxvaTro.DomainViewModel
{
	[Serializable]
	public abstract class ViewModel : PresentableViewModel, IViewModel
	{
		#region Constructor

		///<summary>
		/// Constructor for a new ViewModel
		///</summary>
		public ViewModel()
		{
		}

		///<summary>
		/// Constructor for a new ViewModel
		///</summary>
		public ViewModel(string displayText, object data)
		{
			// Setting Text here goes through its setter and raises PresentationModified, although
			// no handler can be attached yet during construction.
			this.Text = displayText;
			this.Data = data;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Prefix of the subject published by OnClicked; the model type name is appended to it.
		/// </summary>
		string viewModelClickedSubject = "Tree.Item.Clicked";

		string sourceComponent;
		ViewModelType viewModelType = ViewModelType.NONE;
		protected object data;
		private bool disposed = false;

		#endregion

		#region Properties

		[Browsable(false)]
		public string ViewModelClickedSubject
		{
			get { return viewModelClickedSubject; }
			set { viewModelClickedSubject = value; }
		}

		#endregion

		#region Overrides

		public override int GetHashCode()
		{
			// Sums the model type hash, the data hash when Data is set, and the presentation hash
			// from the base class.
			int hashKeyResult = ModelType.GetHashCode();
			if (Data != null)
				hashKeyResult += this.Data.GetHashCode();

			//http://www.codeproject.com/csharp/GenerateHashCodeDotNET.asp?df=100&forumid=11004&exp=0&select=1237214
			return hashKeyResult + base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

		    // Only IViewModel instances can be equal; a plain presentable model that is not an
		    // IViewModel compares unequal here.
		    var objAsViewModel = obj as IViewModel;
		    if (objAsViewModel != null)
				return Equals(objAsViewModel);
			else
				return false;
		}


		#endregion

		#region Properties

		/// <summary>
		/// A property that identifies the originated component
		/// </summary>
		[Browsable(false)]
		public string UserTrackingInfo
		{
			get
			{
				return sourceComponent;
			}
			set
			{
				sourceComponent = value;
			}
		}

		[Browsable(false)]
		public ViewModelType ModelType
		{
			get { return viewModelType; }
			set { viewModelType = value; }
		}

		[Bindable(true)]
		[Browsable(false)]
		public virtual object Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		protected MappingProjectManager MappingProjectService
		{
			get
			{
				// Looked up by name on each access; the result is null when no service is
				// registered under that name or it is of another type.
				return ServiceManager.GetService("MappingProjectManager") as MappingProjectManager;
			}
		}


		#endregion

		#region Methods

		public bool Equals(IViewModel other)
		{
			if (other == null)
				return false;

			// The presentation comparison in the base requires equal hash codes first.
			ViewModel otherViewModel = other as ViewModel;
			if (otherViewModel != null)
				return base.Equals((IPresentableViewModel)otherViewModel)
					&& ModelType == otherViewModel.ModelType
					&& object.Equals(Data, otherViewModel.Data);

			// For IViewModel implementations that are not ViewModel, only the presentation
			// comparison applies.
			return base.Equals((IPresentableViewModel)other);
		}

		#endregion

		#region Methods

		public virtual void DetachSubscriptions()
		{

		}

		public virtual bool OnDrop(IViewModel aSourceModel)
		{
			// The default accepts any dropped model.
			return true;
		}

		public virtual void OnDoubleClick()
		{
		}

		public virtual void OnDeleted()
		{
		}

		public virtual void OnModified()
		{
		}

		public virtual void OnDrag()
		{
		}

		public virtual void OnMouseOver()
		{
		}

		public virtual void OnClicked()
		{
			SystemEvent evt = CreateViewModelClickedSystemEvent();
			// Publishes to the shared publish-subscribe service.
			PublishSubscribeManager.GetService().Publish(evt);
		}

		public virtual void OnLabelEdited(ref bool cancel, string label)
		{
		}

		internal SystemEvent CreateViewModelClickedSystemEvent()
		{
			StringBuilder sb = new StringBuilder(ViewModelClickedSubject);
			// Enum.GetName returns null for a value with no named constant, and appending null
			// adds nothing, which leaves the subject ending in a dot.
			string str = Enum.GetName(typeof(ViewModelType), ModelType);

			sb.Append(".");
			// Trace: with the default subject and ModelType NONE, the subject is
			// "Tree.Item.Clicked.NONE".
			sb.Append(str);

			SystemEvent evt = new SystemEvent(sb.ToString());
			evt.AddArgument("ViewModel.Instance", this);

			return evt;
		}

		public virtual void Dispose()
		{
			this.Dispose(true);
		  GC.SuppressFinalize(this);
		}

		protected void Dispose(bool disposing)
		{
			// The disposed flag makes repeated Dispose calls run DetachSubscriptions at most once.
			if (!disposed)
			{
				if (disposing)
				{
					DetachSubscriptions();
				}
				disposed = true;
			}
		}

		#endregion
	}
}
