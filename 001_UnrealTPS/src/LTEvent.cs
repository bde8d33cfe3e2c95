/*
 * Pairs an integer event id with a payload object of any type.
 */
using UnityEngine;
using UnityEngine.Events;


public class LTEvent {
	public int id;
	public object data;
	public LTEvent( int id, object data ){
		this.id = id;
		this.data = data;
	}
}
