/*
 * Runs a grid-based forest fire. Start builds tiles of trees inside tagged forest areas, seeds
 * burning and already destroyed trees from the current level's areas, then starts UpdateTrees.
 * UpdateTrees spreads fire to four neighbours with a wind bias and recounts tallies into Result.
 * Generation is spread across frames and raises GenerationDone at the end; other components poll
 * that flag before relying on the grid. Water drops and ignition act on trees inside a world-space
 * circle, and trees that start burning inside building circles raise BuildingsOnFire. Tile and
 * tree indices share one origin, with TreeCountPerTileSide trees along each tile side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenladex.input;
using fenladex.math;
using fenladex.environment;

namespace fenladex.game{

    [RequireComponent(typeof(FireFXEmitter))]
    public class FireSimulation : MonoBehaviour{
        /// <summary>
        /// World length of one tile side; tile (x, y) is centred at origo plus (x, y) times this.
        /// </summary>
        public float GridSize = 10f;
        public float TimeScale = 1f;
        public float SpreadMultiplier = 1f;

        public GameObject TreeTilePrefab;

        /// <summary>
        /// Each tile holds a square block of this many trees per side, so a tree's grid index is
        /// the tile index times this plus its local offset.
        /// </summary>
        public int TreeCountPerTileSide = 3;

        private List<Area> forestAreas;

        private Vector3 lastPos;

        public LevelResult Result { get; private set; }
        TreeTile[,] tiles;
        /// <summary>
        /// Null wherever no tree exists, including every slot of tiles that were never built.
        /// </summary>
        TreeData[,] trees;
        /// <summary>
        /// World XZ position of tile (0, 0); every grid lookup subtracts it first.
        /// </summary>
        Vector2 origo;
        int gridW;
        int gridH;

        int treeGridW;
        int treeGridH;

        FireFXEmitter FXEmitter;
        Wind wind;

        List<CircleArea> buildings;

        public int BuildingsOnFire{get;private set;}

        IEnumerator updateCoroutine;

        public bool GenerationDone{get;private set;}
        /// <summary>
        /// Registering in Awake lets other components fetch this through Dependencies in their own
        /// Start.
        /// </summary>
        void Awake(){
            Dependencies.Set(this);
        }

        IEnumerator Start(){
            var gos = GameObject.FindGameObjectsWithTag("BuildingCircularArea");
            buildings = new List<CircleArea>();
            foreach(var go in gos){
                buildings.Add(go.GetComponent<CircleArea>());
            }

            forestAreas = Area.GetAreas("ForestArea");

            Result = new LevelResult();
            // Result already exists before this yield, so readers polling it on the next frame
            // find it non-null.
            yield return null;


            float time = Time.realtimeSinceStartup;
            wind = Dependencies.Get<Wind>();
            var groundCollider = GameObject.FindGameObjectWithTag("GroundCollider").GetComponent<Collider>();

            FXEmitter = GetComponent<FireFXEmitter>();

            // Builds the union of every forest area's bounds. The Rect starts empty at the origin,
            // so the union also stretches to cover (0, 0).
            Rect bounds = new Rect();
            foreach(var a in forestAreas){
                var area = a.GetBounds();
                bounds.xMin = Mathf.Min(area.xMin, bounds.xMin);
                bounds.xMax = Mathf.Max(area.xMax, bounds.xMax);
                bounds.yMin = Mathf.Min(area.yMin, bounds.yMin);
                bounds.yMax = Mathf.Max(area.yMax, bounds.yMax);
            }

            // Tile counts round to nearest: a width of 93 with GridSize 10 gives 9 tiles, and 27
            // tree columns with 3 trees per side.
            gridW = Mathf.RoundToInt(bounds.width/GridSize);
            gridH = Mathf.RoundToInt(bounds.height/GridSize);

            treeGridW = gridW * TreeCountPerTileSide;
            treeGridH = gridH * TreeCountPerTileSide;

            tiles = new TreeTile[gridW, gridH];

            trees = new TreeData[treeGridW, treeGridH];

            origo = new Vector2(bounds.x, bounds.y);

            // Offsets from a tile centre to its four corners.
            var tileBounds1 = new Vector2(GridSize/2, GridSize/2);
            var tileBounds2 = new Vector2(GridSize/2, -GridSize/2);
            var tileBounds3 = new Vector2(-GridSize/2, GridSize/2);
            var tileBounds4 = new Vector2(-GridSize/2, -GridSize/2);

            List<Area> initialFireAreas = new List<Area>();
            List<Area> initialDestroyedAreas = new List<Area>();

            var fireAreas = Area.GetAreas("FireArea");
            var destroyedAreas = Area.GetAreas("DestroyedArea");

            var levelData = Dependencies.Get<LevelConfig>().CurrentLevel;

            // Both start lists keep only areas whose GroupId matches the level's FireArea, the
            // destroyed list included.
            foreach(var a in fireAreas){
                if(a.GroupId == levelData.FireArea){
                    initialFireAreas.Add(a);
                }
            }
            foreach(var a in destroyedAreas){
                if(a.GroupId == levelData.FireArea){
                    initialDestroyedAreas.Add(a);
                }
            }
            float subTime = Time.realtimeSinceStartup;
            // Tiles are built column by column. A tile with no corner in a forest area stays null
            // in tiles, and its slots in trees stay null too.
            for(int x = 0; x < gridW; x++){
                for(int y = 0; y < gridH; y++){
                    var pos = new Vector2(x*GridSize, y*GridSize) + origo;
                    Area containingArea = null;


                    // The first forest area holding any of the tile's corners owns the tile and is
                    // passed to BuildGeometry.
                    foreach(var a in forestAreas){
                        if(a.IsPointInArea(pos+tileBounds1) ||
                            a.IsPointInArea(pos+tileBounds2) ||
                            a.IsPointInArea(pos+tileBounds3)||
                            a.IsPointInArea(pos+tileBounds4)
                            ){
                            containingArea = a;
                            break;
                        }
                    }
                    if(containingArea == null) continue;

                    var treeTile = GameObject.Instantiate(TreeTilePrefab);
                    treeTile.transform.parent = transform;
                    // Casts straight down from height 500 over 1000 units to seat the tile on the
                    // ground.
                    var ray = new Ray(new Vector3(pos.x, 500, pos.y), -Vector3.up);
                    RaycastHit info;
                    groundCollider.Raycast(ray, out info, 1000);
                    treeTile.transform.position = info.point;
                    var tile = treeTile.GetComponent<TreeTile>();

                    TreeData[,] localTrees = tile.BuildGeometry(containingArea, pos, TreeCountPerTileSide);

                    

                    for(int x1 = 0; x1 < TreeCountPerTileSide; x1++){
                        for(int y1 = 0; y1 < TreeCountPerTileSide; y1++){
                            var tree = localTrees[x1, y1];
                            // Copies the tile's local block into the global grid, null entries
                            // included.
                            trees[x*TreeCountPerTileSide + x1, y*TreeCountPerTileSide + y1] = tree;
                            if(tree == null) //no tree in this position
                                continue;
                            
                            Result.TotalTrees++;

                            var areaPos = pos + new Vector2(tree.LocalPosition.x, tree.LocalPosition.z);
                            // Destroyed areas take precedence over fire areas. Such a tree starts
                            // flattened with full fire status and is counted as destroyed, not
                            // burning.
                            if(InAreas(initialDestroyedAreas, areaPos)){
                                tree.DestructionStatus = 0.75f;
                                tree.FireStatus = 1;
                                tile.InstaFlattenTree(tree);
                                Result.DestroyedTrees++;
                            }
                            else if(InAreas(initialFireAreas, areaPos)){
                                tree.FireStatus = 0.3f;
                                FXEmitter.AddTreeOnFire(tree);
                                Result.OnfireTrees++;
                            }  
                            
                        }
                    }
                    tiles[x,y] = tile;
                }
                // Yields after a column once more than 50 ms of real time has passed since the
                // last yield. realtimeSinceStartup keeps advancing while Game holds Time.timeScale
                // at 0 during generation.
                if(Time.realtimeSinceStartup - subTime > 0.05f){
                    subTime = Time.realtimeSinceStartup;
                    yield return null;
                }
                
            }
            Debug.Log("FireSim time: "+(Time.realtimeSinceStartup-time)*1000f + "ms");
            yield return null;


            // The flag is raised before the update loop starts; Game and ReplaceOnCollision poll
            // it.
            GenerationDone = true;
            updateCoroutine = UpdateTrees();
            StartCoroutine(updateCoroutine);
        }
            
        /// <summary>
        /// True if any area in the list holds the point; false for an empty list.
        /// </summary>
        bool InAreas(List<Area> areas, Vector2 areaPos){
            foreach(var a in areas){
                if(a.IsPointInArea(areaPos)){
                    return true;
                }
            }
            return false;
        }

        public void StopSimulation(){
            Debug.Log("StopSimulation() " + (updateCoroutine == null ? "is null" : "not null"));
            // Before Start has created the coroutine, this does nothing.
            if(updateCoroutine != null)
                StopCoroutine(updateCoroutine);
        }

        /// <summary>
        /// Sweeps every tree endlessly. Each pass spans several frames and writes the burning and
        /// destroyed counts into Result at its end.
        /// </summary>
        IEnumerator UpdateTrees(){
            while(gameObject != null){

                // Waits while the time scale is below 0.1, which includes the zero scale Game sets
                // before play begins.
                while(Time.timeScale < 0.1f){
                    yield return null;
                }

                var wind = this.wind.WindVelocity;
                int fireCount = 0;
                int destroyedCount = 0;

                for(int x = 0; x < gridW; x++){
                    for(int y = 0; y < gridH; y++){
                        var tile = tiles[x,y];

                        if(tile == null) continue;

                        for(int x1 = 0; x1 < TreeCountPerTileSide; x1++){
                            for(int y1 = 0; y1 < TreeCountPerTileSide; y1++){
                                int xp = x*TreeCountPerTileSide + x1;
                                int yp = y*TreeCountPerTileSide + y1;

                                var tree = trees[xp, yp];

                                if(tree == null) continue;

                                if(tree.IsOnFire){
                                    var status = tree.FireStatus;
                                    // Growth is proportional to the current fire status. With
                                    // status 1, both multipliers at 1 and deltaTime 0.02, add is
                                    // 0.02 and the tree itself gains 0.01.
                                    var add = status * SpreadMultiplier * TimeScale * Time.deltaTime;
                                    tree.FireStatus += 0.5f *add;

                                    if(xp > 0 && trees[xp-1, yp] != null){
                                        // Each neighbour gains add plus a wind bonus clamped to
                                        // 0..1, which is non-zero only when the wind blows toward
                                        // it. With wind.x = 10, the +x neighbour gains 0.02 + 0.2
                                        // and the -x neighbour only 0.02. Neighbours visited later
                                        // in the sweep already carry these increments in the same
                                        // pass.
                                        trees[xp-1, yp].FireStatus += add + Mathf.Clamp01(add * -wind.x);
                                    }
                                    if(xp < treeGridW-1 && trees[xp+1, yp] != null){
                                        trees[xp+1, yp].FireStatus += add + Mathf.Clamp01(add * wind.x);
                                    }
                                    if(yp > 0 && trees[xp, yp-1] != null){
                                        trees[xp, yp-1].FireStatus += add + Mathf.Clamp01(add * -wind.z);
                                    }
                                    if(yp < treeGridH-1 && trees[xp, yp+1] != null){
                                        trees[xp, yp+1].FireStatus += add + Mathf.Clamp01(add *  wind.z);
                                    }

                                    // Counts trees that were burning before their own status
                                    // update.
                                    fireCount++;
                                }


                                // FX and the building check run only when UpdateStatus reports
                                // that the tree has just started burning.
                                bool startedBurning = tree.UpdateStatus();
                                if(startedBurning){
                                    FXEmitter.AddTreeOnFire(tree);
                                    CheckBuildings(tree);
                                }
                                if(tree.IsDestroyed){
                                    destroyedCount++;
                                }
                            }
                        }

                        // The tile refreshes after all of its trees have been updated.
                        tile.UpdateStatus();
                    }
                    // Yields after every (gridW/20+1)-th column. With gridW 60, it yields after
                    // columns 0, 4, 8 and so on, about 15 frames per sweep.
                    if(x % (gridW/20+1) == 0){
                        yield return null;
                    }
                }
                // The tallies replace the previous values, so the counts set during generation are
                // overwritten after the first full sweep.
                Result.OnfireTrees = fireCount;
                Result.DestroyedTrees = destroyedCount;
                yield return null;
            }
        }

        /// <summary>
        /// Rounds the offset to the nearest tile index. Returns null outside the grid and before
        /// generation, while gridW and gridH are still 0.
        /// </summary>
        public TreeTile GetTileAtPos(Vector2 pos){
            pos -= origo;
            var x = Mathf.RoundToInt(pos.x/GridSize);
            var y = Mathf.RoundToInt(pos.y/GridSize);

            if(x < 0 || x >= gridW || y < 0 || y >= gridH){
                return null;
            }
            if(tiles == null) return null;

            return tiles[x,y];
        }

        /// <summary>
        /// Works in two spaces: the original world position pos2 for the exact distance test, and a
        /// tree-grid index for a square search window.
        /// </summary>
        public void WaterBombByCircle(Vector2 pos, float radius){
            
            var pos2 = pos;
            
            pos -= origo;
            // Converts the world offset to a tree index. An offset of 24 with GridSize 10 and 3
            // trees per side gives 7.2, which rounds to 7.
            var x = Mathf.RoundToInt(pos.x/GridSize*TreeCountPerTileSide);
            var y = Mathf.RoundToInt(pos.y/GridSize*TreeCountPerTileSide);

            // Half-size of the window in trees, plus one. A radius of 7 gives round(2.1) + 1 = 3,
            // so indices x-3 through x+2 are checked, because the upper bound is exclusive.
            var extents = Mathf.RoundToInt(radius/GridSize*TreeCountPerTileSide)+1;

            var sqrRad = radius *radius; 

            for(int i = x-extents; i < x+extents; i++){
                for(int j = y-extents; j < y+extents; j++){
                    if(i < 0 || i >= treeGridW || j < 0 || j >= treeGridH){
                        continue;
                    }
                    if(trees[i,j] == null) continue;

                    TreeData tree = trees[i,j];

                    // Skips burnt-out trees, meaning those not burning with destruction above 0.5.
                    if(!tree.IsOnFire && tree.DestructionStatus > 0.5f) continue;

                    if((tree.Position2D - pos2).sqrMagnitude < sqrRad){
                        // Burning trees are put out at once. Trees already at or below zero drop
                        // by deltaTime per call, so repeated drops build a negative margin.
                        if(tree.FireStatus > 0){
                            tree.FireStatus = 0;
                        }
                        else tree.FireStatus -= 1*Time.deltaTime;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same search window as WaterBombByCircle, but sets every tree inside the radius
        /// to fire status 0.4, whatever its state.
        /// </summary>
        public void Ignite(Vector2 pos, float radius){
            var pos2 = pos;
            
            pos -= origo;
            var x = Mathf.RoundToInt(pos.x/GridSize*TreeCountPerTileSide);
            var y = Mathf.RoundToInt(pos.y/GridSize*TreeCountPerTileSide);

            var extents = Mathf.RoundToInt(radius/GridSize*TreeCountPerTileSide)+1;

            var sqrRad = radius *radius; 

            for(int i = x-extents; i < x+extents; i++){
                for(int j = y-extents; j < y+extents; j++){
                    if(i < 0 || i >= treeGridW || j < 0 || j >= treeGridH){
                        continue;
                    }
                    if(trees[i,j] == null) continue;

                    TreeData tree = trees[i,j];

                    if((tree.Position2D - pos2).sqrMagnitude < sqrRad){
                        tree.FireStatus = 0.4f;
                    }
                }
            }
        }

        /// <summary>
        /// Counts at most one building per ignited tree, namely the first circle that contains it.
        /// </summary>
        private void CheckBuildings(TreeData tree){
            foreach(var b in buildings){
                if(b.IsInside(tree.Position)){
                    BuildingsOnFire++;
                    FXEmitter.AddBuildingOnFire(b);
                    return; //break on first match
                }
            }
        }

    }
}
