/*
 * Describes a popup about a pongo being trapped or released; the constructor used picks the type
 * and fills only the field that type needs.
 */
using UnityEngine;

[System.Serializable]
public class PopupEvent {
    
    public enum eventType { PongoTrapped, PongoReleased };
    public enum PongoRescueMethodType { none, normal, challenge };

    public eventType type;
    public PongoRescueMethodType pongoRescueMethod;

    public int pongoID;

    public PopupEvent(int pongoID) {
        // pongoRescueMethod keeps its default value, none.
        this.pongoID = pongoID;
        this.type = eventType.PongoReleased;
    }

    public PopupEvent(PongoRescueMethodType rescueMethod) {
        // pongoID keeps its default value, 0.
        this.pongoRescueMethod = rescueMethod;
        this.type = eventType.PongoTrapped;

    }



}
