/*
 * Defines pointer action kinds and the signature of handlers that receive a sender and a list of
 * Pointer values.
 */
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.Input {
	public enum PointerActionEnum {
		Down, 
		Up, 
		Move, 
	}

	public delegate void ManipulatedEventHandler(object sender, List<Pointer> args);

}
