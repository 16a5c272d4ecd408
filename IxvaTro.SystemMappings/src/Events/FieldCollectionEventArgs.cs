using System;

using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Events
{
	/// <summary>
	/// Event data that is passed in an events that adds removes fields to field collections
    /// </summary>
    public class FieldCollectionEventArgs<T> : EventArgs 
        where T : IField
	{
        #region Accessors/Mutators
		
        //---------------------------------------------------------------------------
		/// <summary>
		/// The details about the field inthe FieldCollection
		/// </summary>
        //---------------------------------------------------------------------------
        public T OperatedField
        {
            // Plain get and set with no change notification, so handlers may replace the field
            // after the event was raised.
            get { return operatedField; }
            set { operatedField = value; }
        }
		
        #endregion
        
        #region Constructors/Destructors
		
        //---------------------------------------------------------------------------
		/// <summary>
		/// Initializes the instance of this class.
		/// </summary>
		/// <param name="oper">The details about the field inthe FieldCollection</param>
        //---------------------------------------------------------------------------
        public FieldCollectionEventArgs( T oper )
		{
			// Assigns through the setter; with a reference type T, null is accepted and handlers
			// must allow for it.
			OperatedField = oper;
		}
		#endregion

        #region Member Variables
        
        private T operatedField;

        #endregion    
        
    }//FieldCollectionEventArgs
    
    /// <summary>
    /// Raised when a <seealso cref="IField"/> inside the <seealso cref="ComplexTypeField.Fields"/>
    /// collection has been expanded to include the AlternateType
    /// </summary>
    public class AlternateTypeExpandedEventArgs : EventArgs
    {
        #region COnstructors
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aComplexTypeField"></param>
	    public AlternateTypeExpandedEventArgs( IComplexTypeField aComplexTypeField )
	    {
	        // The constructor accepts null, and the setter can later swap in a different field.
	        NonConcreteField = aComplexTypeField;
	    }
	    #endregion
	    
	    #region Accesssors/ Mutators
	    
        //------------------------------------------------------------------------------
	    /// <summary>
	    /// Gets and sets the non concrete field that has been expanded
	    /// </summary>
	    //------------------------------------------------------------------------------
	    public IComplexTypeField NonConcreteField
	    {
            get{ return nonConcreteField; }
            // Handlers can replace the field after construction; nothing here prevents it.
            set{ nonConcreteField = value; }
	    }
	    
	    #endregion
	    
	    #region member variables
	    
	    private IComplexTypeField nonConcreteField;
        #endregion
    }//AlternateTypeExpandedEventArgs
}//Events
