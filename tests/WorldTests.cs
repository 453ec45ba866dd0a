/*
 * Exercises the world's non-player actors through a Game harness: each test builds a fresh Game in
 * a using block so it is disposed afterwards, sends text commands of the form object, method and
 * arguments through Do, lets time pass with Wait, and then checks fields, components and active
 * states looked up by object name. The tests cover the granny's wander, chase, attack and noise
 * look-up, the pedestrian's report and death, the police cars' patrol, chase and ramming counts,
 * the officer's arrest in the house, the shop alarm's countdown and the trigger zones. Every test
 * starts from a new Game, so no state carries from one test to the next.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The granny, the pedestrian, the police cars, the officer, the shop alarm and the zones.
/// </summary>
public class WorldTests
{
    [Fact]
    public void TheGrannyWandersSeesChasesAndAttacks()
    {
        using (Game game = new Game())
        {
            Grany grany = game.Get<Grany>("Grany");
            // At the start the granny is not at (0,0,35) and her target is one of her wander
            // points.
            Assert.NotEqual(new Vector3(0, 0, 35), grany.transform.position);
            Assert.Contains(grany.target, grany.wanderPoints);

            // The player entering her detection trigger switches her to chasing and raises the
            // level's NPC-following flag.
            game.Do("GranyDetection OnTriggerEnter Player");
            Assert.Equal(CharactorStates.Chaseing, grany.charactorStates);
            Assert.True(game.Level.isNPCFollowing);
            float before = grany.transform.position.z;
            game.Wait(1);
            // In one second she moves more than four units toward smaller z.
            Assert.True(grany.transform.position.z < before - 4);

            // Touching the player with her own trigger switches her to attacking and stops her
            // agent.
            game.Do("Grany OnTriggerEnter Player");
            Assert.Equal(CharactorStates.Attacking, grany.charactorStates);
            Assert.True(game.Get<NavMeshAgent>("Grany").isStopped);
            // One attack takes 20 hit points, from the full 100 down to 80.
            game.Do("GranyDetection Attack");
            Assert.Equal(80, game.Get<FPSPlayer>("Player").hitPoints);
        }
    }

    [Fact]
    public void TheGrannyLetsThePlayerGoThreeSecondsAfterLeaving()
    {
        using (Game game = new Game())
        {
            Grany grany = game.Get<Grany>("Grany");
            // The player enters, stays and leaves, then a stay by HouseDoor follows, which must
            // not count as seeing the player.
            game.Do("GranyDetection OnTriggerEnter Player", "GranyDetection OnTriggerStay Player", "GranyDetection OnTriggerExit Player", "GranyDetection OnTriggerStay HouseDoor");
            Assert.True(grany.isPlayerInView);
            // Two seconds after leaving the chase goes on; at 3.2 seconds she has given up,
            // cleared both flags and gone back to wandering.
            game.Wait(2);
            Assert.Equal(CharactorStates.Chaseing, grany.charactorStates);
            game.Wait(1.2f);
            Assert.False(grany.isPlayerInView);
            Assert.False(game.Level.isNPCFollowing);
            Assert.Equal(CharactorStates.Wondering, grany.charactorStates);

            // An attack after she has given up leaves the player at the full 100 hit points.
            game.Do("GranyDetection Attack");
            Assert.Equal(100, game.Get<FPSPlayer>("Player").hitPoints);
        }
    }

    [Fact]
    public void TheGrannyLooksUpANoiseAndOpensDoors()
    {
        using (Game game = new Game())
        {
            Grany grany = game.Get<Grany>("Grany");
            // A sound at (0,0,31) puts her into look-up, with the SoundPosition object itself as
            // her target.
            game.Do("LevelManager CallSoundPlayed 0,0,31");
            Assert.Equal(CharactorStates.LookUp, grany.charactorStates);
            Assert.Same(game["SoundPosition"], grany.target);
            // After 2.5 seconds the look-up is done, she idles and her detection collider is
            // disabled.
            game.Wait(2.5f);
            Assert.True(grany.isLookUpComplete);
            Assert.Equal(CharactorStates.Idel, grany.charactorStates);
            Assert.False(game.Get<Collider>("GranyDetection").enabled);

            // Reaching HouseDoor with her own trigger opens it within 2.2 seconds.
            game.Do("Grany OnTriggerEnter HouseDoor");
            game.Wait(2.2f);
            Assert.True(game.Get<Door>("HouseDoor").isOpen);
        }
    }

    [Fact]
    public void APedestrianReportsACrime()
    {
        using (Game game = new Game())
        {
            // A sighting before any crime does not set the police car's killed flag, even after
            // 1.1 seconds.
            game.Do("Pedestrian PlayerInview");
            game.Wait(1.1f);
            Assert.False(game.Get<PoliceCar>("PoliceCar").isPadistarianKilled);

            // A later sighting is checked anew.
            game.Do("LockedDoor PickUpItem", "LevelManager OnPointerDownForLOckOpen", "Pedestrian PlayerInview");
            // Once the locked door is picked up and unlocked, the next sighting counts: after 1.1
            // seconds the hint, the hySound audio and the police car's flag are all set.
            game.Wait(1.1f);
            Assert.Equal("pedestrian caught you red-handedly.", game.Hint);
            Assert.True(game.Get<AudioSource>("hySound").isPlaying);
            Assert.True(game.Get<PoliceCar>("PoliceCar").isPadistarianKilled);
            // Twenty seconds later the police follow, and PoliceCar2's crime position has z equal
            // to 10, compared to three decimal places.
            game.Wait(20);
            Assert.True(game.Level.isPoliceFollowing);
            Assert.Equal(10, game.Get<PoliceCar>("PoliceCar2").CrimePos.z, 3);
        }
    }

    [Fact]
    public void APedestrianIsRunOverOnlyByAFastCar()
    {
        using (Game game = new Game())
        {
            // She heads for one way point at a time, and for none once dead.
            NavMeshAgent agent = game.Get<NavMeshAgent>("Pedestrian");
            // Over 60 samples at 1/30 second, about two seconds in all, her destination may change
            // at most once.
            int changes = 0;
            for (int i = 0; i < 60; i++)
            {
                Vector3 destination = agent.destination;
                game.Wait(1f / 30f);
                changes += destination == agent.destination ? 0 : 1;
            }
            Assert.True(changes <= 1);

            // A hit at 20 before the player takes the car seat does not kill her.
            game.Do("Pedestrian OnCollisionEnter car 20");
            Assert.Equal(0, game.Get<BloodReactivator>("Blood").played);

            // With the player seated, a hit at 3 is too slow; a hit at 20 then plays the blood
            // once and the death sound, disables her agent and enables the model's box collider.
            game.Do("carSeat PickUpItem", "Pedestrian OnCollisionEnter car 3");
            Assert.Equal(0, game.Get<BloodReactivator>("Blood").played);
            game.Do("Pedestrian OnCollisionEnter car 20");
            Assert.Equal(1, game.Get<BloodReactivator>("Blood").played);
            Assert.True(game.Get<AudioSource>("DeathGirlSound").isPlaying);
            Assert.False(game.Get<NavMeshAgent>("Pedestrian").enabled);
            Assert.True(game.Get<BoxCollider>("PedestrianModel").enabled);
            Assert.True(game.Get<PoliceCar>("PoliceCar").isPadistarianKilled);
            // After 2.1 more seconds the dead pedestrian's destination is unchanged.
            Vector3 last = agent.destination;
            game.Wait(2.1f);
            Assert.Equal(last, agent.destination);
        }
    }

    [Fact]
    public void PoliceCarsPatrolThenChaseTheReportedPlayer()
    {
        using (Game game = new Game())
        {
            // After one second the car has moved and is heading for a patrol point with x of 40.
            Vector3 start = game["PoliceCar"].transform.position;
            game.Wait(1);
            Assert.NotEqual(start, game["PoliceCar"].transform.position);
            Assert.Equal(40, game.Get<NavMeshAgent>("PoliceCar").destination.x);

            // A call to (0,0,60) with flags true and false starts the chase within 21 seconds, at
            // agent speed 15 and steering to the player's position.
            game.Do("LevelManager CallTheCop 0,0,60 true false");
            game.Wait(21, 0.1f);
            Assert.True(game.Level.isPoliceFollowing);
            Assert.Equal(new Vector3(0, 0, 60), game.Get<PoliceCar>("PoliceCar").CrimePos);
            Assert.Equal(15, game.Get<NavMeshAgent>("PoliceCar").speed);
            Assert.Equal(game["Player"].transform.position, game.Get<NavMeshAgent>("PoliceCar").destination);

            // Called back on its way home, the car chases again and no longer heads home.
            game.Do("PoliceCar StopFollowPlayer");
            game.Wait(0.5f);
            // FollowPlayer half a second after StopFollowPlayer must win: for two seconds the
            // destination stays on the player.
            game.Do("PoliceCar FollowPlayer false");
            for (int i = 0; i < 20; i++)
            {
                game.Wait(0.1f);
                Assert.Equal(game["Player"].transform.position, game.Get<NavMeshAgent>("PoliceCar").destination);
            }
        }
    }

    [Fact]
    public void RammingThePoliceTenTimesEndsTheGame()
    {
        using (Game game = new Game())
        {
            // In the car, nine bumper hits leave the game running, while the analytics log already
            // contains 10.
            game.Do("carSeat PickUpItem");
            for (int i = 0; i < 9; i++)
            {
                game.Do("PoliceCar OnTriggerEnter carBumper");
            }
            Assert.False(game["gameOverPannel"].activeSelf);
            Assert.Contains("10", Firebase.Analytics.FirebaseAnalytics.Logged);
            // The tenth hit shows the game-over panel and marks the player dead.
            game.Do("PoliceCar OnTriggerEnter carBumper");
            Assert.True(game["gameOverPannel"].activeSelf);
            Assert.False(game.Level.isPlayerAlive);
        }
    }

    [Fact]
    public void SixRamsWithinTwentySecondsHurtThePlayerAndFiveAreForgiven()
    {
        using (Game game = new Game())
        {
            // Five rams and 20 seconds later the player still has 100 hit points; six rams within
            // 20 seconds then bring them to 0.
            game.Do("carSeat PickUpItem");
            for (int i = 0; i < 5; i++)
            {
                game.Do("PoliceCar OnTriggerEnter carBumper");
            }
            game.Wait(20, 0.1f);
            Assert.Equal(100, game.Get<FPSPlayer>("Player").hitPoints);
            for (int i = 0; i < 6; i++)
            {
                game.Do("PoliceCar OnTriggerEnter carBumper");
            }
            game.Wait(20, 0.1f);
            Assert.Equal(0, game.Get<FPSPlayer>("Player").hitPoints);
        }
    }

    [Fact]
    public void APoliceCarHitsThePlayerOnFoot()
    {
        using (Game game = new Game())
        {
            // The car touching NPCDetection shows the TheifForCarHit object, hides the player
            // controls and, after 4.1 seconds, leaves 0 hit points.
            game.Do("PoliceCar OnTriggerEnter NPCDetection");
            Assert.True(game["TheifForCarHit"].activeSelf);
            Assert.False(game["playerControles"].activeSelf);
            game.Wait(4.1f);
            Assert.Equal(0, game.Get<FPSPlayer>("Player").hitPoints);

            // A direct collision with the player disables the car's agent and slows the
            // TheifForCarHit animator to 0.1.
            game.Do("PoliceCar OnCollisionEnter Player");
            Assert.False(game.Get<NavMeshAgent>("PoliceCar").enabled);
            Assert.Equal(0.1f, game.Get<Animator>("TheifForCarHit").speed);
        }
    }

    [Fact]
    public void TheOfficerIsSentIntoTheHouseChasesAndArrests()
    {
        using (Game game = new Game())
        {
            // With the player in the house, a call to (0,0,5) brings the officer within 26
            // seconds, and that spot becomes his look-up position.
            game.Do("PlayerInHouse OnTriggerEnter Player", "LevelManager CallTheCop 0,0,5 true false");
            game.Wait(26, 0.1f);
            Assert.True(game["PoliceMan"].activeSelf);
            PoliceMan officer = game.Get<PoliceMan>("PoliceMan");
            Assert.Equal(new Vector3(0, 0, 5), officer.lookUpPos);

            game.Do("PoliceManDetection OnTriggerEnter Player");
            Assert.Equal(CharactorStates.Chaseing, officer.currentState);
            game.Wait(1.1f);
            Assert.Equal(game["Player"].transform.position, game.Get<NavMeshAgent>("PoliceMan").destination);

            game.Do("PoliceMan OnTriggerEnter Player");
            Assert.Equal(CharactorStates.Attacking, officer.currentState);
            Assert.True(game["TheifForPoliceMan"].activeSelf);
            Assert.False(game.Get<Animator>("PoliceMan").enabled);
            // The arrest camera sits at the midpoint of officer and thief, raised 5 and moved back
            // 5 in z; an officer at (0,0,0) and a thief at (2,0,4) give (1,5,-3).
            Vector3 camera = game["policemanCam"].transform.position;
            Assert.Equal((officer.transform.position + game["TheifForPoliceMan"].transform.position) / 2 + new Vector3(0, 5, -5), camera);
            // 5.1 seconds after the arrest the game is over.
            game.Wait(5.1f);
            Assert.True(game["gameOverPannel"].activeSelf);
            Assert.True(game.Level.IsGameOver);
        }
    }

    [Fact]
    public void TheOfficerStopsChasingOutsideTheHouse()
    {
        using (Game game = new Game())
        {
            game.Do("PlayerInHouse OnTriggerEnter Player", "LevelManager CallTheCop 0,0,5 true false");
            game.Wait(26, 0.1f);
            // Leaving the house right after he spots the player makes him idle, stops his agent
            // and disables his detection box.
            game.Do("PoliceManDetection OnTriggerEnter Player", "PlayerInHouse OnTriggerExit Player");
            PoliceMan officer = game.Get<PoliceMan>("PoliceMan");
            Assert.Equal(CharactorStates.Idel, officer.currentState);
            Assert.True(game.Get<NavMeshAgent>("PoliceMan").isStopped);
            Assert.False(game.Get<BoxCollider>("PoliceManDetection").enabled);
        }
    }

    [Fact]
    public void TheShopAlarmCountsDownFlashesAndSendsThePolice()
    {
        using (Game game = new Game())
        {
            // Entering the shop and sending the call starts the alarm at the shop position with
            // 180 seconds shown.
            game.Do("PlayerDetectionSuperMarkeet OnTriggerEnter Player", "SuperMarkeet SendPoliceCall");
            Assert.True(game.Level.isalarmRunning);
            Assert.Equal(game["SuperMarkeet"].transform.position, game["Alarm"].transform.position);
            Assert.Equal("Police will arive in 180 sec.", game.Hint);
            // After 100 seconds the count starts with 8, as 180 minus 100 gives 80; the light is
            // still off and the car has not been given (0,0,60).
            game.Wait(100, 0.1f);
            Assert.StartsWith("Police will arive in 8", game.Hint);
            Assert.False(game["camLigt"].activeSelf);
            Assert.NotEqual(new Vector3(0, 0, 60), game.Get<PoliceCar>("PoliceCar").CrimePos);

            // At 155 seconds the light is on and the alarm sounds; at 178 the car has the shop's
            // crime position and the police follow.
            game.Wait(55, 0.1f);
            Assert.True(game["camLigt"].activeSelf);
            Assert.True(game.Get<AudioSource>("Alarm").isPlaying);
            game.Wait(23, 0.1f);
            Assert.Equal(new Vector3(0, 0, 60), game.Get<PoliceCar>("PoliceCar").CrimePos);
            Assert.True(game.Level.isPoliceFollowing);

            // By 181 seconds the alarm, light and sound have stopped and the player is no longer a
            // suspect.
            game.Wait(3, 0.1f);
            Assert.False(game.Level.isalarmRunning);
            Assert.False(game["camLigt"].activeSelf);
            Assert.False(game.Get<AudioSource>("Alarm").isPlaying);
            Assert.False(game.Level.isPlayerSuspectForSuperMarkeet);
        }
    }

    [Fact]
    public void TheAlarmLightStaysOffOutsideTheShopAndARepeatCallIsIgnored()
    {
        using (Game game = new Game())
        {
            // A call six seconds in, with the player outside the shop, shows no instruction panel.
            game.Wait(6);
            game.Do("SuperMarkeet SendPoliceCall");
            Assert.False(game["InstructionPannel"].activeSelf);
            game.Wait(10, 0.1f);
            // A second call ten seconds later does not restart the count: the alarm still runs at
            // 166 seconds but has ended by 187, and the light stays off with the player outside.
            game.Do("SuperMarkeet SendPoliceCall");
            game.Wait(150, 0.1f);
            Assert.True(game.Level.isalarmRunning);
            Assert.False(game["camLigt"].activeSelf);
            game.Wait(21, 0.1f);
            Assert.False(game.Level.isalarmRunning);
        }
    }

    [Fact]
    public void ZonesSetTheHouseTheLightsTheGarageAndTheHouseForSale()
    {
        using (Game game = new Game())
        {
            // Entering and leaving the house toggles isplayerInHouse; entering the garage zone
            // moves the Alarm object to that zone.
            game.Do("PlayerInHouse OnTriggerEnter Player");
            Assert.True(game.Level.isplayerInHouse);
            game.Do("PlayerInHouse OnTriggerExit Player", "PlayerDetectionGarage OnTriggerEnter Player");
            Assert.False(game.Level.isplayerInHouse);
            Assert.True(game.Level.isPlayerInRangeOfGarage);
            Assert.Equal(game["PlayerDetectionGarage"].transform.position, game["Alarm"].transform.position);

            // The light zone turns Homelight off, and the wood zone shows HouseBuyBtn only while
            // the player is inside it.
            game.Do("LightZone OnTriggerEnter Player");
            Assert.False(game["Homelight"].activeSelf);

            game.Do("WoodZone OnTriggerEnter Player");
            Assert.True(game["HouseBuyBtn"].activeSelf);
            game.Do("WoodZone OnTriggerExit Player");
            Assert.False(game["HouseBuyBtn"].activeSelf);
        }
    }
}
