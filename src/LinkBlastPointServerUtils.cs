using System;
using System.Threading;

/// <summary>
/// The point server as one blocking call each: it sends the request through the bridge
/// (③CurrentPoint, ④PointUse, ⑦PointUp) and polls the bridge's callback event until the success
/// or error event comes, giving up as an error after about five seconds.
/// </summary>
public class LinkBlastPointServerUtils {
	public enum PointUpResult { Success, Error }

	private static LinkBlastPointServerUtils instance;

	public static LinkBlastPointServerUtils GetInstance () {
		if (instance == null) {
			instance = new LinkBlastPointServerUtils ();
		}
		return instance;
	}

	/// <summary>
	/// The balance, or -1 when the server could not be read. A user the server has not seen yet
	/// starts at initialPoint.
	/// </summary>
	public int GetPointByServer (string appUUID, int initialPoint) {
		dornetroUnityPlugin2.setInitial_point (initialPoint);
		bool success = Request (() => dornetroUnityPlugin2.getCurrentPointWithServer (appUUID),
			dornetroUnityPlugin2.CurrentPointWithServerCallbackEvent,
			ref dornetroUnityPlugin2.currentPointWithServerSuccessfulEvent, ref dornetroUnityPlugin2.currentPointWithServerErrorEvent);
		return success ? dornetroUnityPlugin2.getServeredPoint () : -1;
	}

	public PointUpResult ServerPointUp (int upPoint, string appUUID, string extraValue = "") {
		// The native result fields keep an earlier point-up's result until they are cleared.
		dornetroUnityPlugin2.setPointUpCheckFlagToFalse ();
		bool success = Request (() => dornetroUnityPlugin2.pointUpWithServer (appUUID, upPoint, extraValue),
			dornetroUnityPlugin2.PointUpWithServerCallbackEvent,
			ref dornetroUnityPlugin2.pointUpWithServerSuccessfulEvent, ref dornetroUnityPlugin2.pointUpWithServerErrorEvent);
		return success ? PointUpResult.Success : PointUpResult.Error;
	}

	/// <summary>
	/// values holds the tag and the transaction id that travel with the spend.
	/// </summary>
	public bool ServerPointUse (string appUUID, int usePoint, string[] values) {
		return Request (() => dornetroUnityPlugin2.pointUseWithServer (appUUID, usePoint, values[0], values[1], string.Empty),
			dornetroUnityPlugin2.PointUseWithServerCallbackEvent,
			ref dornetroUnityPlugin2.pointUseWithServerSuccessfulEvent, ref dornetroUnityPlugin2.pointUseWithServerErrorEvent);
	}

	private static bool Request (Action send, Action poll, ref EventHandler successEvent, ref EventHandler errorEvent) {
		bool? result = null;
		successEvent = delegate { result = true; };
		errorEvent = delegate { result = false; };
		send ();
		for (int i = 0; i < 100 && result == null; i++) {
			poll ();
			if (result == null) {
				Thread.Sleep (50);
			}
		}
		return result == true;
	}
}
