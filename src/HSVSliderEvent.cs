/*
 * Event type whose listeners each receive one Color when it is invoked.
 */
using UnityEngine;

public class HSVSliderEvent: UnityEngine.Events.UnityEvent<Color>{
    void Start()
    {
    }

    void Update(){
    }
}
