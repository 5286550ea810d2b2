using UnityEngine;

// The ONE store's billing object: the lobby creates it once and it lives across stages.
// No store can be reached here, so it holds nothing.
public class BillingManager_OneStore : MonoBehaviour
{
}
