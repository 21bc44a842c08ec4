/*
 * Singleton holding a Player reference; Start calls Awakener, whose body is empty.
 */
using UnityEngine;


public class GameController : Singleton<GameController> {

	public GameObject Player;

	void Start ()
	{
	    this.Awakener();
    }

	void Awakener ()
	{
		
	}
    
}
