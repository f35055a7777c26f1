using System.Collections;

namespace WelteLin
{
	/// <summary>
	/// Stores the result of an executed sequence
	/// </summary>
	public class APRMISequenceResult
	{
		public enum SequenceResult
		{
			/// <summary>
			/// The sequence has been successfully executed
			/// </summary>
			RESULT_OK,
			/// <summary>
			/// The sequence has been partially executed
			/// </summary>
			RESULT_PARTIAL,
			/// <summary>
			/// The sequence has failed to execute
			/// </summary>
			RESULT_FAIL,
			/// <summary>
			/// The connection has been lost while executing the sequence
			/// </summary>
			RESULT_LOST,
			/// <summary>
			/// The sequence has not been run yet
			/// </summary>
			RESULT_NOTSTARTED
		}
		public string Name;
		public SequenceResult Result;
		/// <summary>
		/// Free-form results of the sequence; Hashtable values are untyped and need casting.
		/// </summary>
		public Hashtable Data;

		public APRMISequenceResult (string name)
		{
			Name = name;
			// Starts as not run; Data is never null after either constructor.
			Result = SequenceResult.RESULT_NOTSTARTED;
			Data = new Hashtable ();
		}

		public APRMISequenceResult (string name, SequenceResult result)
		{
			Name = name;
			Result = result;
			Data = new Hashtable ();
		}
	}
}
