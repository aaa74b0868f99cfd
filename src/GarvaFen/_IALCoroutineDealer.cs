/*
 * Internal interface whose single method returns an IEnumerator, usable as a coroutine body.
 */
using System.Collections;

namespace GarvaFen {
    internal interface _IALCoroutineDealer {
        IEnumerator dealCoroutine();
    }
}
