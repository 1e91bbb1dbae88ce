/*
 * Registers this map cell at startup as a spawnable empty tile with the collection level
 * controller, unless its grid coordinates fall within three cells of the map edge, in which case
 * SpawnHere is cleared instead. Entering or leaving the trigger with a Player-tagged collider
 * makes the controller re-check the player's cell. When the object is selected in the editor, its
 * box is drawn green if SpawnHere is set and red if not.
 */
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;

public class MapCellEntryTrigger : MonoBehaviour {

    public BoxCollider box;
    public bool SpawnHere = true;

    // Use this for initialization
    void Start () {

        //Register me with our map controller
        if (CollectionLevelController.Instance != null)
        {
            // Stays true if there is no maze generator or LevelGenerator, so the cell is then
            // registered without the edge check.
            bool canSpawnHere = true;

            if (CollectionLevelController.Instance.mazeGen != null)
            {
                LevelGenerator levelGenerator = CollectionLevelController.Instance.mazeGen.GetComponent<LevelGenerator>();

                if (levelGenerator != null)
                {
                    Vector3 mathematicalCoordinates = BlockUtilities.GetMathematicalCoordinates(levelGenerator.sh.map, transform.position);
        
                    int mapWidth = levelGenerator.sh.map.GetMapWidth();
                    int mapHeight = levelGenerator.sh.map.GetMapHeight();

                    // Keeps a three-cell margin on both sides. For example, with mapWidth 20, only
                    // x from 3 to 16 passes, and 0–2 and 17–19 are rejected.
                    if (mathematicalCoordinates.x < 3 || mathematicalCoordinates.x > (mapWidth-4))
                        canSpawnHere = false;

                    if (mathematicalCoordinates.y < 3 || mathematicalCoordinates.y > (mapHeight - 4))
                        canSpawnHere = false;
                }
            }

            if (!canSpawnHere)
                SpawnHere = false;

            if (canSpawnHere)
                CollectionLevelController.Instance.EmptyTiles.Add(gameObject);
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            CollectionLevelController.Instance.SendMessage("CheckPlayerMapCell");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            CollectionLevelController.Instance.SendMessage("CheckPlayerMapCell");
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (box != null)
        {
            if (SpawnHere)
                Gizmos.color = new Color(0, 1, 0, 0.5f);
            else
                Gizmos.color = new Color(1, 0, 0, 0.5f);

            // Adds box.center to the world position without applying rotation or scale, so the
            // cube matches the collider only on unrotated, unscaled objects.
            Gizmos.DrawCube(transform.position + box.center, box.size);
        }
    }

}
