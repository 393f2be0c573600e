using UnityEngine;

namespace Makinom.Schematics
{
}
