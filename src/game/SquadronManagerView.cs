/*
 * Empty view whose game object serves as the parent that new squadrons are added under.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;


namespace dorroVia.renvoVik.game
{
	public class SquadronManagerView : View {

	}
}
