/*
 * Turns a dot-separated string into a subject collection, and logs and returns null when it meets
 * argument errors.
 */
using System;
using System.Reflection;
using log4net;
using EventFramework.IxvaTro.Interfaces;
using EventFramework.IxvaTro.InProcessEvents.Exceptions;

namespace EventFramework.IxvaTro.InProcessEvents
{
	class Util
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		internal static ILog Log
		{
			get
			{
				return log;
			}
		}

		internal static SubjectCollection<IDotDelimeter> SubjectCollectionFromString(string aString)
		{
			try
			{
				if(aString == null )
					throw new ArgumentNullException("aString");

				SubjectCollection<IDotDelimeter>	returnCollection = new SubjectCollection<IDotDelimeter>(new DotDelimeter());
				// Each piece between dots becomes one subject, in order, so "a.b" gives two
				// subjects.
				string[] subjects = aString.Split(char.Parse("."));
				foreach(string aSubject in subjects)
				{
					StringDotDelimetedSubject tempSubject = new StringDotDelimetedSubject(aSubject);
					if(tempSubject.IsSubjectValid())
						returnCollection.Add(tempSubject);
					else
					{
						// The first invalid piece stops parsing, so no partial collection is ever
						// returned.
						throw new SubjectException(tempSubject + " is an invalid Subject!");
					}
				}
				return returnCollection;				
			}
			catch(ArgumentOutOfRangeException ex)
			{
				// ArgumentOutOfRangeException must be caught before ArgumentException, which it
				// derives from.
				Util.Log.Info(ex.Message);
				return null;
			}
			catch(ArgumentException ex)
			{
				// Null input also ends up here, since ArgumentNullException derives from
				// ArgumentException.
				Util.Log.Info(ex.Message);
				return null;
			}


		}

	}
}
