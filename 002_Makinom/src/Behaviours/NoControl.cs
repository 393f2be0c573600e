/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
    [AddComponentMenu("Makinom/Controls/No Control")]
    public class NoControl : MonoBehaviour
    {
        
    }
}
