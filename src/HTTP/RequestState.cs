using UnityEngine;

namespace HTTP
{
	// Shows how far the request is along in its journey.
	public enum RequestState
	{
		/// <summary>
		/// First member is zero, so unset RequestState fields read as Waiting.
		/// </summary>
		Waiting,	// Request is in line to be handled
		Reading,	// Response is being read
		Done		// Response is done
	}
}
