/*
 * Runs one level. Start spawns the level's aircraft at tagged spawn points with stats from saved
 * data, then freezes time and input until the fire simulation reports GenerationDone, after which
 * StartGame resumes play. Update checks the simulation's Result for a win or loss. GameOver stops
 * the fire, saves a record on success, waits two seconds, removes the planes and shows the result
 * on the HUD. gameHasStarted and gameIsOver bound the window in which outcomes are checked.
 */
using System.Collections;
using System.Collections.Generic;
using fenladex.input;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace fenladex.game{
public class Game : MonoBehaviour {

    FireSimulation fire;
    List<GameObject> planes;
    bool gameIsOver;
    bool gameHasStarted;

    


    /// <summary>
    /// Overwritten in Start by the level's Completion value and compared against
    /// Result.AliveTreesPercent.
    /// </summary>
    float MinPercentageThatMustBeSaved = .2f;

    void Awake(){
        Dependencies.Set(this);
    }

	IEnumerator Start () {

        var p = Dependencies.Get<Persistent>();
        // Bloom is on when the saved "dof" value is 1, or when no value has ever been saved.
        Camera.main.GetComponent<BloomOptimized>().enabled = p.GetInt("dof") == 1 || !p.HasKey("dof");

        GameObject[] craftTransforms = GameObject.FindGameObjectsWithTag("Airplane");

        var level = Dependencies.Get<LevelConfig>().CurrentLevel;

        MinPercentageThatMustBeSaved = level.Completion;

        // A shortfall of spawn points is reported, and the loop below spawns only as many aircraft
        // as there are points.
        if(level.Aircraft.Length > craftTransforms.Length){
            Debug.LogWarning("ERROR, aircraft lists lenght does not match!!");
            Dependencies.Get<GenericDialogManager>().AddMessage("ERROR, aircraft list lenghts does not match!!");
        }
        AirplaneGraphicsMap map = GetComponent<AirplaneGraphicsMap>();

        planes = new List<GameObject>();


        // Aircraft type i goes to spawn point i in FindGameObjectsWithTag order. Surplus spawn
        // points get no plane.
        for(int i = 0; i < level.Aircraft.Length && i < craftTransforms.Length; i++){
            Transform t = craftTransforms[i].transform;

            var aircraft = Instantiate(map.Get((int)level.Aircraft[i]));
            aircraft.transform.position = t.position;
            aircraft.transform.rotation = t.rotation;

            var stats = p.GetAirplaneData(level.Aircraft[i]);
            var bomber = aircraft.GetComponent<WaterBomber>();
            bomber.WaterCapacity = bomber.CurrentWater = stats.WaterCapacity;
            bomber.WaterRefillRate = stats.WaterRefillRate;
            bomber.RadiusOfEffect = stats.RadiusOfEffect;
            aircraft.GetComponent<UserPath>().MoveSpeed = stats.MoveSpeed;

            planes.Add(aircraft);
        }

        // Spawn markers are removed once their pose has been copied.
        foreach(var t in craftTransforms){
            Destroy(t);
        }

        fire = Dependencies.Get<FireSimulation>();

        Dependencies.Get<InputHelper>().Enable(false);

        Application.targetFrameRate = 60;

        // A time scale of 0 stops scaled time and keeps UpdateTrees in its pause wait until
        // StartGame sets it back to 1.
        Time.timeScale = 0;

        while(!fire.GenerationDone){
            yield return null;
        }

        yield return null;

        StartGame();
	}

    void StartGame(){
        gameHasStarted = true;
        Time.timeScale = 1;

        Dependencies.Get<InputHelper>().Enable(true);

        Dependencies.Get<Achievements.AchievementsManager>().OnLevelStart();

        GoogleAnalytics.Instance.LogScreen(GoogleAnalytics.ScreenID.LevelStart, Dependencies.Get<LevelConfig>().CurrentLevel.LevelIndex);
    }

    IEnumerator GameOver(bool success){
        gameIsOver = true;

        //stop simulation
        fire.StopSimulation();

        if(success){
            var level = Dependencies.Get<LevelConfig>().CurrentLevel;
            var p = Dependencies.Get<Persistent>();
            // Records are kept per scene and fire area; only a new record is written and saved.
            fire.Result.IsRecord = p.IsRecord(level.SceneName, level.FireArea, fire.Result.AliveTreesPercent);
            if(fire.Result.IsRecord){
                p.SetLevelTreeCount(level.SceneName, level.FireArea, fire.Result.AliveTreesPercent);
                p.Save();
            }

        }

        fire.Result.Success = success;
        
        // WaitForSeconds counts scaled time, which StartGame has set to 1.
        yield return new WaitForSeconds(2);

        foreach(var go in planes){
            if(go != null)
                Destroy(go);
        }

        Dependencies.Get<HUD>().LevelResult(fire.Result);

        if(success){
            Dependencies.Get<Achievements.AchievementsManager>().OnLevelComplete(fire.Result);
        }
    }
    /// <summary>
    /// Destroyed planes compare equal to null, so this counts only planes still alive.
    /// </summary>
    public int PlanesCount(){
        int n = 0;
        foreach(var go in planes){
            if(go != null){
                n++;
            }
        }
        return n;
    }

    void Update(){
        if(gameIsOver)return;
        if(!gameHasStarted)return;

        // The level is won when the last full sweep found no burning trees and the level has at
        // least one tree.
        if(fire.Result.OnfireTrees == 0 && fire.Result.TotalTrees > 0){
            Debug.Log("Level complete?!");

            StartCoroutine(GameOver(true));
            // Disabling stops Update, so GameOver is started only once.
            enabled = false;
        }
        else if((fire.Result.AliveTreesPercent < MinPercentageThatMustBeSaved && fire.Result.DestroyedTrees > 0) || PlanesCount() == 0 || fire.BuildingsOnFire > 0){
            Debug.Log("Level failed?!");

            // Causes are assigned in order, so when several hold, NoAliveTrees overrides Building,
            // which overrides NoPlanes. The alive-trees check here does not require destroyed
            // trees.
            if(PlanesCount() == 0){
                fire.Result.Fail = LevelResult.FailCause.NoPlanes;
            }
            if(fire.BuildingsOnFire > 0){
                fire.Result.Fail = LevelResult.FailCause.Building;
            }
            if(fire.Result.AliveTreesPercent < MinPercentageThatMustBeSaved)
            {
                fire.Result.Fail = LevelResult.FailCause.NoAliveTrees;
            }

            StartCoroutine(GameOver(false));
            enabled = false;
        }
    }
}
}
