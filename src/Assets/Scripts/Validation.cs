/*
 * Carries a pass or fail flag with its reason, both fixed at construction.
 */
using UnityEngine;

public class Validation {
	private bool ok;
	private string reason;

	public Validation(bool ok, string reason) {
		this.ok = ok;
		this.reason = reason;
	}
	
	public bool isOK() {
		return ok;
	}

	public string getReason() {
		return reason;
	}

	public override string ToString() {
		// For ok false and reason "x", this gives "ok:False reason:x".
		return "ok:" + ok + " reason:" + reason;
	}

}
