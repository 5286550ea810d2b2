/*
 * Delegate that takes a WWW and an error flag and returns an IEnumerator.
 */
using System.Collections;
using UnityEngine;

namespace RPU
{
    public delegate IEnumerator WWWDownloadCallback( WWW www, bool error );
}
