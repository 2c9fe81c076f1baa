/*
 * Empty StateMachineBehaviour that adds no callbacks to its animator state.
 */
using UnityEngine;

public class OpenNew : StateMachineBehaviour {
}
