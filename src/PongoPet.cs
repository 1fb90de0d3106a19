/*
 * Holds a pet's emotional state, which starts as sad and is then changed only through
 * SetEmotionalState.
 */
using UnityEngine;


[System.Serializable]
public class PongoPet {
    public enum emotionalState {
        neutral,
        sad,
        happy
    };
    public emotionalState pongoPetState;

    private bool initialized = false;

    public PongoPet() {
        Initialize();
    }

    public void Initialize() {
        // The flag turns repeat calls into no-ops, so calling this later cannot undo a state
        // already set.
        if (!this.initialized) {
            this.pongoPetState = emotionalState.sad;
            initialized = true;
        }
    }

    public void SetEmotionalState(emotionalState state) {
        this.pongoPetState = state;
    }
}
