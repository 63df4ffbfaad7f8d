// Stand-in for the Utage scenario engine: a plain component that the scenario scene holds.
using UnityEngine;

namespace Utage
{
	public class AdvEngine : MonoBehaviour
	{
	}
}
