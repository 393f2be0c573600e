using UnityEngine;
using UnityEngine.Playables;

namespace Makinom.Schematics
{
}
