using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// A collection (IList) of Subject
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	class SubjectCollection<U>: EventArgs, ISubjectCollection<U> where U:ISubjectDelimeter
	{
		//Private data
		U			subjectDelimeter;

		IList<ISubject>	subjectstream = new List<ISubject>();

		//Constructors
		#region Constructors
		internal SubjectCollection(U aDelimeter)
		{
			Delimeter = aDelimeter;
		}
		#endregion


		#region Utility Methods
		//Delegate
		internal delegate void CallBackOnSubject(ISubjectCallBack aCallBack, ISubject aSubject);

		internal void NotifyOnCall(ISubjectCallBack aCallBack, ISubject aSubject)
		{
			aCallBack.ProcessSubject(aSubject);
		}

		#endregion

		#region Overridden Methods
		public override string ToString()
		{
			StringBuilder returnString = new StringBuilder();
			if(SubjectStream != null)
			{
				ISubject subject;
				IEnumerator<ISubject> iEnumerator = SubjectStream.GetEnumerator();
				while(iEnumerator.MoveNext())
				{
					subject = iEnumerator.Current;
					returnString.Append(subject.ToString());
					returnString.Append(Delimeter.Delimeter);
					
				}
				
			}
			// An empty collection returns here, so the Substring below is never called with a
			// length of -1.
			if(returnString.Length == 0)
				return string.Empty;
			// Only the last character is cut off, which removes the trailing delimiter only while
			// the delimiter is one character long. For example, "text", "book" and "." build
			// "text.book.", which becomes "text.book".
			return returnString.ToString().Substring(0,returnString.Length-1);
		}

		public override bool Equals(object obj)
		{
			if(obj != null)
			{
				ISubjectCollection<U> subject = obj as ISubjectCollection<U>;
				// If obj is not an ISubjectCollection<U>, it becomes null here and the typed
				// Equals returns false.
				return this.Equals(subject);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// The hash is the sum of the subject hashes, so it does not depend on order: "a.b" and
			// "b.a" add up to the same value. An empty collection hashes to 0, and the sum wraps
			// around on overflow instead of throwing.
			int returnValue = 0;
			IEnumerator<ISubject> iEnumerator = GetEnumerator();
			while(iEnumerator.MoveNext())
			{
				ISubject subject = iEnumerator.Current;
				returnValue +=subject.GetHashCode();
			}
			return returnValue;
		}

		#endregion
		
		#region Methods
		internal void IteratorOnSubjects(CallBackOnSubject delageCallBack, ISubjectCallBack aCallBack)
		{
			IEnumerator<ISubject> iEnumerator = GetEnumerator();
			while(iEnumerator.MoveNext())
			{
				ISubject subject = iEnumerator.Current;
				delageCallBack(aCallBack, subject);
				// This stops after the first subject for which the callback sets Done, and the
				// remaining subjects are not visited.
				if(aCallBack.Done)return;
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// The Internal Collection
		/// </summary>
		public IList<ISubject> SubjectStream
		{
			get
			{
				return subjectstream;
			}
		}

		/// <summary>
		/// Property on the current Subject Delimeter
		/// </summary>
		public U Delimeter
		{
			get
			{
				return subjectDelimeter;
			}
			set
			{
				subjectDelimeter = value;
			}
		}

		#endregion
		#region IEnumerable<Subject> Members

		public IEnumerator<ISubject> GetEnumerator()
		{
			return SubjectStream.GetEnumerator();
		}
		#endregion
		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return SubjectStream.GetEnumerator();
		}
		#endregion
		#region ISubjectCollection Members

		public bool Remove(ISubject aSubject)
		{
			IEnumerator<ISubject> iEnumerator = SubjectStream.GetEnumerator();
			while(iEnumerator.MoveNext())
			{
				ISubject temp = iEnumerator.Current;
				if(temp.Equals(aSubject))
				{
					// This returns right after removing, so the enumerator is never advanced over
					// the changed list. Only the first equal subject is removed.
					SubjectStream.Remove(temp);
					return true;
				}
			}
			return false;
		}

		public ISubject GetFirst()
		{
			if(SubjectStream.Count > 0)
				return SubjectStream[0];
			return null;
		}
		public int  Length
		{
			get
			{
				return SubjectStream.Count;
			}
		}

		#endregion
		#region ICloneable Members

		public object Clone()
		{
			ISubjectCollection<U> temp = new SubjectCollection<U>(Delimeter);
			IEnumerator<ISubject> temp2 = GetEnumerator();
			while(temp2.MoveNext())
			{
				ISubject tempSubject = temp2.Current;
				// The clone gets a new list, but it holds the same subject objects and the same
				// delimiter.
				temp.SubjectStream.Add(tempSubject);
			}
			return temp;
		}

		#endregion
		#region ISubjectCollection Members

		public ISubject this[int index]
		{
			get
			{
				// An index outside the list returns null instead of throwing.
				if(index > -1 && index < SubjectStream.Count)
				{
					return SubjectStream[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Determines whether the collection is a wild card expression.
		/// </summary>
		/// <returns></returns>
		public bool IsWildCardSubjectExpression()
		{
			SubjectWildCard aCallBack = new SubjectWildCard();

			// This reports a wildcard at any position, not only at the end.
			IteratorOnSubjects(new CallBackOnSubject(NotifyOnCall), aCallBack);
			
			return aCallBack.IsWildCard;
		}

		public void ClearAll()
		{
			SubjectStream.Clear();
		}

		public void Add(ISubject aSubject)
		{
			// A null subject is ignored without any error.
			if(aSubject != null)
			{
				SubjectStream.Add(aSubject);
			}
		}

		#endregion


		#region IEquatable<SubjectCollection<Subject>> Members

		/// <summary>
		/// This is the primary method for determining a valid subscription subject expression.
		/// All subject and there chains of subjects <:[Subject]:&lt;chain of subjects>:> will be 
		/// looked at for equality.  The default IEqualityComparer is used for that comparison.  
		///
		/// <remarks>
		/// The method compares the subjects one by one, in order, to determine equality. 
		/// </remarks>
		/// </summary>
		/// <remarks>
		/// A subject cannot match all the patterns of another subject (like
		/// text.book and text.* ) to producte the same hashcode.  I could however
		/// match a operator of all subject names, or subject vlaues.
		/// </remarks>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(ISubjectCollection<U> other)
		{
			if(other != null)
			{
				// Equality is decided subject by subject, in order, so both collections must hold
				// equal subjects at every position.
				IList<ISubject> otherStream = other.SubjectStream;
				if(otherStream == null || otherStream.Count != SubjectStream.Count)
					return false;
				for(int i = 0; i < SubjectStream.Count; i++)
				{
					if(!EqualityComparer<ISubject>.Default.Equals(SubjectStream[i], otherStream[i]))
						return false;
				}
				return true;
			}
			return false;
		}
		#endregion

		public bool IsSubjectCollectionValid()
		{
			IEnumerator<ISubject> iEnumerator = GetEnumerator();
			int length = Length;
			int count=0;
			while(iEnumerator.MoveNext())
			{
				// A "*" is accepted only as the last subject, and then it skips IsSubjectValid. In
				// any other position it must pass IsSubjectValid like every other subject. For
				// example, "text.*" passes here.
				if(count++ == length-1)
				{
					if(iEnumerator.Current.IsWildCard())
						return true;
				}

				if(!iEnumerator.Current.IsSubjectValid())
					return false;
				
			}
			return true;
		}
	}
}
