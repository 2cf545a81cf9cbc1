/*
 * At startup, keeps the NavMeshAgent's agent type if some NavMeshSurface in the scene uses it.
 * Otherwise it switches to the type of the last surface found (0 when there are none) and sets the
 * link mover to parabolic moves.
 */
using UnityEngine;
using UnityEngine.AI;
public class AgentTypeSelector : MonoBehaviour{
	NavMeshAgent agent;
	AgentLinkMover linkMover;
	void Start(){
		agent = GetComponent<NavMeshAgent>();
		linkMover = GetComponent<AgentLinkMover>();
		int fallback = 0;
		NavMeshSurface[] surfaces = FindObjectsOfType<NavMeshSurface>();
		foreach(NavMeshSurface surface in surfaces){
			if(surface.agentTypeID == agent.agentTypeID){
				return;
			}
			fallback = surface.agentTypeID;
		}
		agent.agentTypeID = fallback;
		linkMover.m_Method = OffMeshLinkMoveMethod.Parabola;
	}
	void Update(){}
}
