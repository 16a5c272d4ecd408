using System;
using Services.DomainViewModel.SystemEvents;

namespace IxvaTro.DomainViewModel.Interfaces
{
    /// <summary>
    /// 
    /// IViewModel
    /// 
    /// Is a read-only view into a model to be shown within the UI. The
    /// view-model is an abstraction of the actual model and should have
    /// a readonly and immutable structure.
    /// 
    /// </summary>

    public interface IViewModel : IPresentableViewModel, IEquatable<IViewModel>, IDisposable
    {
        /// <summary>
        /// Raised when display state changes so the view can redraw the node.
        /// </summary>
        event EventHandler<PresentationAlteredEvent> PresentationModified;   

        ViewModelType ModelType { get; }
        /// <summary>
        /// Returns whether the dropped source model was taken in.
        /// </summary>
        bool OnDrop(IViewModel aSourceModel);
        void OnDoubleClick();
        void OnDeleted();
        void OnModified();
        void OnDrag();
        void OnMouseOver();
        void OnClicked();
        /// <summary>
        /// Setting cancel to true rejects the edited label.
        /// </summary>
        void OnLabelEdited(ref bool cancel, string label);
        
        /// <summary>
        /// The underlying domain object the model shows.
        /// </summary>
        object Data { get; }
        /// <summary>
        /// Removes event handlers the model has attached so it can be released; disposal is a
        /// natural place to call it.
        /// </summary>
        void DetachSubscriptions();
        string UserTrackingInfo { get; set; }
    }
}
