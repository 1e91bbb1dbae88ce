/*
 * Seeds the inherited random generator from the current spawn seed plus, optionally, the hash
 * codes of the position and of the nearest Character's name, falling back to this object's own
 * name.
 */
using UnityEngine;

public class ZomSwitcher : Switcher {
	
	public bool usePosition = true;
	public bool useName = true;
	
	Character GetCharacterParent() {
		Character c = gameObject.GetComponent<Character>();
		// Stops at the first ancestor holding a Character, or returns null after reaching the
		// root.
		for (Transform t = transform;
		     c == null && t.parent != null;
		     t = t.parent, c = t.GetComponent<Character>()) {}
		return c;
	}
	
	public override void Init(){
		int seed = GameSkeleton.CurrentSpawnSeed();
		
		if (usePosition) {
			seed += transform.position.GetHashCode();
		}
		if (useName) {
			Character character = GetCharacterParent();
			if (character == null){
				seed += gameObject.name.GetHashCode();
			} else {
				seed += character.CharacterName.GetHashCode();
			}
		}
		
		rand = new UnityRandom(seed);
	}
}
