/*
 * Spawns the obstacles, collectible points and bonus stars around the player in timed waves,
 * drawing each from fixed pools of RoundElement objects that are reused by flipping isAvailable.
 * GenerateTri drives the loop: each call picks either a point cluster or a triangle wave
 * coroutine, and the path it picks schedules the next GenerateTri with Invoke, so the loop runs
 * until CancelInvoke or StopAllCoroutines breaks it. Every placement is an angle subtracted from
 * the player's current z rotation, and the pacing comes from the shared static invokeTime,
 * triWaitTime and starWaitTime. MakeBonusPowerup speeds all of this up, and StopBonusPowerup winds
 * it down through a fixed sequence of delayed calls before the normal loop resumes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The pools and stars must be assigned in the scene, because Awake calls DisableAll, which walks
/// every array and touches both stars.
/// </summary>
public class ElementManager : MonoBehaviour
{
    /// <summary>
    /// Base interval, in seconds, that the patterns multiply to schedule the next GenerateTri.
    /// MakeBonusPowerup sets it to 0.35, DelayStop to 1.75 and CancelAllInvoke to 1.4, so the 1.5
    /// here only lasts until one of those runs.
    /// </summary>
    public static float invokeTime = 1.5f; 
    /// <summary>
    /// Gap between the staggered members of a point cluster. MakeBonusPowerup sets it to zero, so
    /// during the powerup the whole cluster appears at once.
    /// </summary>
    public static float starWaitTime = 0.15f;
    /// <summary>
    /// Gap between successive triangle launches inside one wave coroutine. Only UpdateWaitTimes and
    /// CancelAllInvoke change it, so the bonus powerup leaves it as it was.
    /// </summary>
    public static float triWaitTime = 0.32f;

    public UISprite starINSprite;
    public UISprite starOUTSprite;

    /// <summary>
    /// Single star objects, not pools. LaunchPoint is called on them directly without checking
    /// isAvailable, so launching a star that is already out moves it to the new angle.
    /// </summary>
    public RoundElement StarIN;
    public RoundElement StarOUT;

    /// <summary>
    /// Point pools. The Generate*Point helpers take the first element whose isAvailable is true and
    /// do nothing when none is free.
    /// </summary>
    public RoundElement[] PointsIN;		
    public RoundElement[] PointsOUT;	

    /// <summary>
    /// Triangle pools, searched in array order. An element leaves its pool in LaunchTri and becomes
    /// usable again once isAvailable is set back to true, as the disable helpers below do.
    /// </summary>
    public RoundElement[] TriIN;	

    public RoundElement[] TriOUT;	

    /// <summary>
    /// Extra degrees subtracted in LaunchTri only, not in LaunchPoint. It is 50 during the bonus
    /// powerup and 0 otherwise, so during the powerup triangles land 50 degrees further round than
    /// the pattern angle.
    /// </summary>
    public static float angleOffset = 0;
    /// <summary>
    /// While this is true, every wave coroutine launches one triangle and reschedules at plain
    /// invokeTime, skipping all patterns. It also makes GeneratePoint place points on the same ring
    /// as the player instead of the opposite one.
    /// </summary>
    public static bool isBonusPowerup = false;
    /// <summary>
    /// Incremented on each point decision in GenerateTri and reset to 0 by a plain triangle wave;
    /// CancelAllInvoke also zeroes it.
    /// </summary>
    public static int coinSequence = 0;
    /// <summary>
    /// Count of triangle waves since the last point decision. Once it exceeds a fresh random value
    /// from 10 to 13, a point decision is forced.
    /// </summary>
    public static int TriSequence = 0;
    /// <summary>
    /// Read by the wave coroutines: when it is true outside the powerup they run a star pattern,
    /// then clear it and zero GameLogic.bonus_Eligible_Timer.
    /// </summary>
    public static bool isBonusEligible = false;

    private static ElementManager m_instance;

    /// <summary>
    /// Returns the registered instance. When none exists, it creates a bare GameObject and adds an
    /// ElementManager to it; that component's Awake registers itself as m_instance before the
    /// assignment here.
    /// </summary>
    public static ElementManager _instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("ElementManager");
                m_instance = go.AddComponent<ElementManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Set by GenerateTri when a point decision does not spawn points at once. The next wave
    /// coroutine that reaches its ordinary pattern branch consumes the flag and picks from the
    /// point-mixing patterns numbered 21 and up.
    /// </summary>
    private bool isCoinToshow = false;

    /// <summary>
    /// The first instance claims the singleton and a later one destroys its own GameObject. All
    /// pools are then hidden and marked free, so play starts with an empty field.
    /// </summary>
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
        // Keeps the manager and its pooled children alive across scene loads.
        DontDestroyOnLoad(gameObject);

        DisableAll();
    }

    void Start()
    {
    }

    /// <summary>
    /// Scales both waits in proportion to invokeTime, giving the defaults at invokeTime 1.65. With
    /// invokeTime 1.5, triWaitTime becomes 0.32 * 1.5 / 1.65 ≈ 0.291 and starWaitTime becomes 0.15
    /// * 1.5 / 1.65 ≈ 0.136.
    /// </summary>
    public void UpdateWaitTimes()
    {
        triWaitTime = 0.32f * (invokeTime/1.65f);
        starWaitTime = 0.15f * (invokeTime/1.65f);
    }

    /// <summary>
    /// Restores the default pace and clears both streak counters, and stops the wave patterns.
    /// </summary>
    public void CancelAllInvoke()
    {
        invokeTime = 1.4f; 
        triWaitTime = 0.32f;
        starWaitTime = 0.15f;
        coinSequence = 0;
        TriSequence = 0;
        // Only the named GenerateTri invoke is cancelled, so a pending DelayStop or DisableBonus
        // invoke still fires.
        CancelInvoke("GenerateTri");
        StopAllCoroutines();
    }

    /// <summary>
    /// The coroutines and the pending GenerateTri are stopped first, so no wave relaunches an
    /// element after the pools below have been reset.
    /// </summary>
    public void DisableAll()
    {        
        StopAllCoroutines();
        CancelInvoke("GenerateTri");

        disableAllPointsIN();
        disableAllPointsOUT();
        disableAllTriIN();
        disableAllTriOUT();
        disableAllStar();
        
    }

    /// <summary>
    /// Each point is hidden, returned to the pool and has isRotate cleared; disableAllPointsOUT
    /// does the same for PointsOUT.
    /// </summary>
    void disableAllPointsIN()
    {
        for (int i = 0; i < PointsIN.Length; i++)
        {
            NGUITools.SetActiveSelf(PointsIN[i].gameObject, false);
            PointsIN[i].isAvailable = true;
			PointsIN[i].isRotate = false;
        }
    }
    void disableAllPointsOUT()
    {
        for (int i = 0; i < PointsOUT.Length; i++)
        {
            NGUITools.SetActiveSelf(PointsOUT[i].gameObject, false);
            PointsOUT[i].isAvailable = true;
			PointsOUT[i].isRotate = false;
        }
    }
    /// <summary>
    /// The triangle equal to RoundElement.currentStuckElement is left untouched, still active and
    /// still unavailable. Every other inner triangle is hidden and reset.
    /// </summary>
    void disableAllTriIN()
    {
        for (int i = 0; i < TriIN.Length; i++)
        {
            if (TriIN[i] != RoundElement.currentStuckElement)
            {
                NGUITools.SetActiveSelf(TriIN[i].gameObject, false);
                TriIN[i].isAvailable = true;
                TriIN[i].isRotate = false;
                TriIN[i].isStop = false;
            }
        }
    }
    void disableAllTriOUT()
    {
        for (int i = 0; i < TriOUT.Length; i++)
        {
            if (TriOUT[i] != RoundElement.currentStuckElement)
            {
                NGUITools.SetActiveSelf(TriOUT[i].gameObject, false);
                TriOUT[i].isAvailable = true;
                TriOUT[i].isRotate = false;
                TriOUT[i].isStop = false;
            }
            else
            {
                // The stuck outer triangle stays visible but is returned to the pool and halted
                // with MakeStop, so a later wave can relaunch it.
                TriOUT[i].isAvailable = true;
                TriOUT[i].MakeStop();
                TriOUT[i].isStop = false;
            }
        }
    }
    /// <summary>
    /// The stars are single objects, so they are hidden and freed directly, without a loop.
    /// </summary>
    void disableAllStar()
    {
        NGUITools.SetActiveSelf(StarIN.gameObject, false);
        StarIN.isAvailable = true;
		StarIN.isRotate = false;
        NGUITools.SetActiveSelf(StarOUT.gameObject, false);
        StarOUT.isAvailable = true;
		StarOUT.isRotate = false;
    }

    /// <summary>
    /// Wave coroutine for a wave that opens on the outer ring. It launches one outer triangle at
    /// angle 100 and then picks a branch: during the powerup it only reschedules, when bonus
    /// eligible it runs one of five star patterns, and otherwise it draws a pattern number from the
    /// score and plays that timed sequence. Each branch calls Invoke for the next GenerateTri
    /// before its first yield, so the next wave is timed from the start of this one, not from its
    /// end.
    /// </summary>
    IEnumerator GenerateOUTTri()
    {
        // The loop only looks for the first free outer triangle, and the break at the end means at
        // most one pattern runs. If every outer triangle is in use, nothing is launched and no
        // GenerateTri is scheduled from here.
        for (int i = 0; i < TriOUT.Length; i++)			//寻求是否有消失掉的
        {
            if (TriOUT[i].isAvailable)
            {
                LaunchTri(TriOUT[i], 100);
                if (isBonusPowerup)
                {
                    // During the powerup the cycle is a single triangle every invokeTime, which is
                    // 0.35 seconds after MakeBonusPowerup.
                    Invoke("GenerateTri", invokeTime);
                }
                else if (isBonusEligible && !isBonusPowerup)
                {	
					GameLogic.bonus_Eligible_Timer = 0;
					isBonusEligible = false;
                    // Random.Range with int arguments excludes the upper bound, so ranBonus runs
                    // from 0 to 4 and each of the five star patterns has a one-in-five chance.
                    int ranBonus = Random.Range(0, 5);
                    Debug.Log("GeneratOUT bonus " + ranBonus);
                    if (ranBonus == 0)
                    {
                        Invoke("GenerateTri", 1.1f * invokeTime);
                        LaunchPoint(StarOUT, 120, false, 0);
                        GenerateOUTTri(140, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    else if (ranBonus == 1)
                    {
                        Invoke("GenerateTri", 1.55f * invokeTime);
                        LaunchPoint(StarOUT, 120, false, 0);
                        GenerateOUTTri(140, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(160);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    else if (ranBonus == 2)
                    {
                        // Each star pattern sets its own delay multiplier. Longer sequences such
                        // as this one, with two inner triangles and a star, wait 1.8 * invokeTime
                        // (2.7 s at invokeTime 1.5) before the next wave.
                        Invoke("GenerateTri", 1.8f * invokeTime);
                        GenerateINTri(140);
                        LaunchPoint(StarIN, 175, false, 0);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(185);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    else if (ranBonus == 3)
                    {
                        Invoke("GenerateTri", 1.7f * invokeTime);
                        GenerateOUTTri(120, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(130);
                        LaunchPoint(StarIN, 150, false, 0);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    if (ranBonus == 4)
                    {
                        Invoke("GenerateTri", 1.1f * invokeTime);
                        LaunchPoint(StarOUT, 160, false, 0);
                        GenerateINTri(135);
                        yield return new WaitForSeconds(triWaitTime);
                    }

                }
                else
                {
                    // Pattern choice: a pending coin flag gives patterns 21 to 26, and otherwise
                    // the score widens the range. For example, a score of 18 gives Random.Range(0,
                    // 8), so patterns 0 to 7; patterns 8 to 12 need a score above 25, and a score
                    // of 10 or less allows only 0 to 2.
                    int ran = 0;
                    if (isCoinToshow)
                    {
                        // Random.Range(21, 27) yields 21 to 26. Clearing the flag here means only
                        // this one wave uses a coin pattern.
                        ran = Random.Range(21, 27);
                        isCoinToshow = false;
                    }
                    else if (GameData.currentScore > 25)
                    {
                            ran = Random.Range(0, 13);				
                    }
                    else if (GameData.currentScore > 10)
                    {
                            ran = Random.Range(0, 8);				
                    }
                    else
                    {
                            ran = Random.Range(0, 3);			
                    }
                    // In patterns 0 to 12 the triangle angles rise with each launch, so a sequence
                    // spreads further round the ring, and the Invoke multiplier grows with the
                    // length of the sequence.
                    if (ran == 0 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                    }
                    else if (ran == 1 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.7f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(130);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(160, true, false);
                        GenerateOUTPoint(175, false, 0);
                    }
                    else if (ran == 2 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.45f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(145);
                    }
                    else if (ran == 3 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.5f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        // MustRotate is true here, so the triangle lands 50 degrees further than
                        // the given angle (125 becomes 175) and starts rotating with its outer
                        // sound.
                        GenerateOUTTri(125f, true, true);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(150, true, true);
                    }
                    else if (ran == 4 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2 * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(170);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(190, true, false);
                    }
                    else if (ran == 5 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.3f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(140);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(180);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateOUTTri(220f, true, true);
                    }
                    else if (ran == 6 && !isBonusPowerup)
                    {
                        // Worked timing at invokeTime 1.5: the next wave is scheduled 3.9 s out,
                        // while this pattern's own launches finish after 0.32 + 0.32 + 0.384 +
                        // 0.384 ≈ 1.41 s at the default triWaitTime.
                        Invoke("GenerateTri", 2.6f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(170f, true, false);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateINTri(200);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateOUTTri(220, true, true);
                    }

                    // This chain starts with a plain if rather than else if. Since ran holds a
                    // single value, only one branch across all three chains runs.
                    if (ran == 7 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(115);
                    }
                    else if (ran == 8 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.4f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(115);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(130, true, false);
                    }
                    else if (ran == 9 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.45f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                    }
                    else if (ran == 10 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.85f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(120);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(140);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(160, true, false);
                    }
                    else if (ran == 11 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(150);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateOUTTri(175, true, true);
                    }
                    else if (ran == 12 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.6f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(120);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(140, true, false);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateINTri(160);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateOUTTri(180, true, true);
                    }
                    // Patterns 21 to 26 are reachable only through isCoinToshow. They repeat
                    // patterns 1, 2, 4, 5, 6 and 9 with the same delays and triangle angles,
                    // adding single GenerateINPoint or GenerateOUTPoint calls that skip the
                    // cluster logic.
                    if (ran == 21 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.7f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(130);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(160, true, false);
                        GenerateOUTPoint(175, false, 0);
                    }
                    else if (ran == 22 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.45f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(145);
                        GenerateINPoint(125, false, 0);
                    }
                    else if (ran == 23 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINPoint(140, false, 0);
                        GenerateINTri(170);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(190, true, false);
                    }
                    else if (ran == 24 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.3f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(140);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINPoint(150, false, 0);
                        GenerateINTri(180);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateOUTTri(220f, true, true);
                    }
                    else if (ran == 25 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.6f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINPoint(140, false, 0);
                        GenerateOUTTri(170f, true, false);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateINPoint(225, false, 0);
                        GenerateINTri(200);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateOUTTri(220, true, true);
                    }
                    else if (ran == 26 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.45f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(135);
                        GenerateINPoint(155, false, 0);
                    }
                }

                // The loop stops after the first free slot, so a wave opens with exactly one
                // triangle.
                break;
            }
        }
    }

    /// <summary>
    /// Launches the first free outer triangle at the given angle. It does nothing when the game has
    /// not started or every outer triangle is in use.
    /// </summary>
    void GenerateOUTTri(float angle, bool NotRotate, bool MustRotate)
    {
        if (!GameData.isStarted)
            return;

        for (int i = 0; i < TriOUT.Length; i++)			
        {
            if (TriOUT[i].isAvailable)
            {
                if (MustRotate)
                {
                    // A rotating triangle is placed 50 degrees further round and flagged isRotate.
                    // Any iTween running on its object is stopped, and its outer sound is
                    // restarted at volume 0.45 when sound is on.
                    LaunchTri(TriOUT[i], angle + 50);
                    TriOUT[i].isRotate = true;
                    iTween.Stop(TriOUT[i].gameObject);
                    TriOUT[i].outerAudioSource.Stop();
                    TriOUT[i].outerAudioSource.volume = 0.45f;
                    if (GameData.isSound)
                        TriOUT[i].outerAudioSource.Play();
                }
                else
                {
                    LaunchTri(TriOUT[i], angle);
                    
                }
                break;
            }
        }
    }

    /// <summary>
    /// The same first-free search over the inner pool, with the inner launch sound played for the
    /// triangle that is launched.
    /// </summary>
    void GenerateINTri(float angle)
    {
        if (!GameData.isStarted)
            return;
        for (int i = 0; i < TriIN.Length; i++)	
        {
            if (TriIN[i].isAvailable)
            {
                LaunchTri(TriIN[i], angle);
                AudioManager._instance.Play_Effect_TriIN1();
                break;
            }
        }
    }

    /// <summary>
    /// Counterpart of GenerateOUTTri for a wave that opens on the inner ring: it launches the first
    /// inner triangle at 100 and then makes the same three-way choice. Here there are four star
    /// patterns, and coin patterns run 21 to 25 because Random.Range(21, 26) excludes 26.
    /// </summary>
    IEnumerator GenerateINTri()
    {
        for (int i = 0; i < TriIN.Length; i++)			
        {
            if (TriIN[i].isAvailable)
            {
                LaunchTri(TriIN[i], 100);
                AudioManager._instance.Play_Effect_TriIN1();
                if (isBonusPowerup)
                {
                    Invoke("GenerateTri", invokeTime);
                }
                else if (isBonusEligible && !isBonusPowerup)
                {
					GameLogic.bonus_Eligible_Timer = 0;
					isBonusEligible = false;
                    AudioManager._instance.Play_Effect_TriIN1();
                    // ranBonus runs from 0 to 3. Cases 0 and 1 pair StarIN with an inner triangle,
                    // and cases 2 and 3 pair StarOUT with two outer triangles.
                    int ranBonus = Random.Range(0, 4);
                    if (ranBonus == 0)
                    {
                        Invoke("GenerateTri", 1.1f * invokeTime);
                        LaunchPoint(StarIN, 120, false, 0);
                        GenerateINTri(140);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    if (ranBonus == 1)
                    {
                        Invoke("GenerateTri", 1.35f * invokeTime);
                        LaunchPoint(StarIN, 125, false, 0);
                        GenerateINTri(150);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(175, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    if (ranBonus == 2)
                    {
                        Invoke("GenerateTri", 1.5f * invokeTime);
                        GenerateOUTTri(140, true, false);
                        LaunchPoint(StarOUT, 165, false, 0);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(150, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                    if (ranBonus == 3)
                    {
                        Invoke("GenerateTri", 1.5f * invokeTime);
                        GenerateOUTTri(140, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(150, true, false);
                        LaunchPoint(StarOUT, 170, false, 0);
                        yield return new WaitForSeconds(triWaitTime);
                    }
                }
                else
                {
                    // The score-based ranges match the outer wave. Most patterns here continue
                    // with an outer triangle, so the wave crosses to the other ring after its
                    // inner opener.
                    int ran = 0;
                    if (isCoinToshow)
                    {
                        ran = Random.Range(21, 26);
                        isCoinToshow = false;
                    }
                    else if (GameData.currentScore > 25)
                    {
                        ran = Random.Range(0, 13);
                    }
                    else if (GameData.currentScore > 10)
                    {
                        ran = Random.Range(0, 8);
                    }
                    else
                    {
                        ran = Random.Range(0, 3);
                    }
                    if (ran == 0 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(125, false, false);
                    }
                    if (ran == 1 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.2f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        // NotRotate is false and MustRotate is true, so this triangle lands at 165
                        // and rotates.
                        GenerateOUTTri(115, false, true);
                    }
                    else if (ran == 2 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.5f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(130, false, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(160);
                    }
                    else if (ran == 3 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.8f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(150, false, true);
                    }
                    else if (ran == 4 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.1f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(135, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(170);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(205, true, false);
                    }
                    else if (ran == 5 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.05f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(130, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(160);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(190, true, true);
                    }
                    else if (ran == 6 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.7f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(120, true, true);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(140f, true, true);
                    }
                    else if (ran == 7 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.6f * invokeTime);
                        // Pattern 7 spaces every step by 1.2 * triWaitTime. At the default 0.32
                        // that is 0.384 s per step, about 1.54 s for the four steps, against 2.6 *
                        // invokeTime before the next wave.
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateOUTTri(130, true, false);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateINTri(160);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateOUTTri(190, true, false);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateINTri(210);
                    }
                    else if (ran == 8 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(110f, false, false);
                    }
                    else if (ran == 9 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.3f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(110f, false, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(120f);
                    }
                    else if (ran == 10 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.9f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(120, true, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(140);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(160f, true, false);
                    }
                    else if (ran == 11 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.6f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(100, true, true);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(105f, true, true);
                    }
                    else if (ran == 12 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateOUTTri(115, true, false);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateINTri(130);
                        yield return new WaitForSeconds(triWaitTime *1.2f);
                        GenerateOUTTri(145f, true, false);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateINTri(160);
                    }
                    // Coin patterns 21 to 25 repeat patterns 0, 1, 2, 3 and 7 and add outer
                    // points. Pattern 22, for example, puts its point at 105 while its rotating
                    // triangle lands at 165.
                    if (ran == 21 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(125, false, false);
                        GenerateOUTPoint(145, false, 0);
                    }
                    if (ran == 22 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.2f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(115, false, true);
                        GenerateOUTPoint(105, false, 0);
                    }
                    else if (ran == 23 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.5f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(130f, false, false);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(160);
                        GenerateOUTPoint(135, false, 0);
                    }
                    else if (ran == 24 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 1.8f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateINTri(125);
                        yield return new WaitForSeconds(triWaitTime);
                        GenerateOUTTri(150, false, true);
                        GenerateOUTPoint(132, false, 0);
                    }
                    else if (ran == 25 && !isBonusPowerup)
                    {
                        Invoke("GenerateTri", 2.6f * invokeTime);
                        yield return new WaitForSeconds(triWaitTime *1.2f);
                        GenerateOUTTri(130, true, false);
                        GenerateOUTPoint(150, false, 0);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateINTri(160);
                        yield return new WaitForSeconds(triWaitTime * 1.2f);
                        GenerateOUTTri(190, true, false);
                        GenerateOUTPoint(210, false, 0);
                        yield return new WaitForSeconds(triWaitTime*1.2f);
                        GenerateINTri(210);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Activates the element and sets only the z of its local rotation, keeping x and y: z = player
    /// z - angle - angleOffset. For example, player z 30 and angle 135 give -105, or -155 during
    /// the powerup. The element is then taken out of the pool and started, and outer triangles also
    /// get MakeOuter.
    /// </summary>
    void LaunchTri(RoundElement rElement, float angle)
    {
        NGUITools.SetActiveSelf(rElement.gameObject, true);
        Vector3 Angle = rElement.transform.localRotation.eulerAngles;
        Angle.z = PlayerControll.localTransform.localRotation.eulerAngles.z - angle - angleOffset;
        rElement.transform.localRotation = Quaternion.Euler(Angle);
        rElement.isAvailable = false;
        rElement.MakeStart();
		if (rElement.shapeType == RoundElement.ShapeType.TriAngleOUT)
		{
			rElement.MakeOuter();
		}
    }

	/// <summary>
	/// Drives the spawn loop. A point decision is taken when Random.Range(0,
	/// Set_InGameCubeFrequency) falls below 2, which is 2 chances in F for a frequency F of 2 or
	/// more, or after a long run of triangle waves. One time in six, or every time during the
	/// powerup, that decision spawns a point cluster at once; otherwise it only sets isCoinToshow
	/// and falls through to a triangle wave that will use a coin pattern.
	/// </summary>
	public void GenerateTri()
	{
        if (!GameData.isStarted)
            return;

        // TriSequence is compared with a fresh Random.Range(10, 14), which is 10 to 13. A streak
        // of 11 can trigger the point decision, and a streak of 14 or more always does.
        if (Random.Range(0, GameData.Set_InGameCubeFrequency) < 2 || TriSequence > Random.Range(10, 14))
        {
            if (Random.Range(0, 6) == 1 || isBonusPowerup)
            {
                GeneratePoint();
                coinSequence += 1;
                TriSequence = 0;
                // The point path schedules the next call itself, because the point cluster
                // coroutines never call Invoke. 0.85 * invokeTime is 1.275 s at invokeTime 1.5.
                Invoke("GenerateTri", 0.85f * invokeTime);
                return;
            }
            else
            {
                isCoinToshow = true;
                coinSequence += 1;
                TriSequence = 0;
            }
        }
        // coinSequence survives only across consecutive point decisions; a plain triangle wave
        // resets it.
        if (!isCoinToshow)
            coinSequence = 0;
        int ran = Random.Range(0, 4);
        TriSequence += 1;
        // The wave normally opens on the ring given by PlayerControll.isOut. Above a score of 25,
        // ran == 1 (one chance in four) opens it on the other ring.
        if (PlayerControll.isOut)
        {
            if (ran == 1 && GameData.currentScore > 25)
                StartCoroutine(GenerateINTri());
            else
                StartCoroutine(GenerateOUTTri());
        }
        else
        {
            if (ran == 1 && GameData.currentScore > 25)
                StartCoroutine(GenerateOUTTri());
            else
                StartCoroutine(GenerateINTri());
        }
    }

    /// <summary>
    /// Starts the powerup by changing the shared pace and placement. invokeTime 0.35 makes waves
    /// reschedule quickly, starWaitTime 0 makes point clusters appear at once, and angleOffset 50
    /// shifts triangles further round. playerMotion is enabled unless CustomQualityLevel is 4, and
    /// triWaitTime keeps its current value.
    /// </summary>
    public void MakeBonusPowerup()
    {
        if (GameData.CustomQualityLevel != 4)
        {
            PlayerControll._instance.playerMotion.enabled = true;
        }
        NGUITools.SetActiveSelf(PlayerControll._instance.shield.gameObject, true);
        angleOffset = 50;
        PlayerControll.GlobalSpeed = 2.1f;
        invokeTime = 0.35f;
        starWaitTime = 0f;
        PlayerControll._instance.bonusTrailParticle.SetActive(true);
        isBonusPowerup = true;
    }

    /// <summary>
    /// Called by DelayStop through Invoke, so isBonusPowerup stays true for one more second after
    /// the other settings are restored.
    /// </summary>
    void DisableBonus()
    {
        isBonusPowerup = false;
    }

    /// <summary>
    /// Second stage of ending the powerup, run 1.2 s after StopBonusPowerup. It restores speed,
    /// offset and star wait, sets invokeTime to 1.75, clears bonus eligibility and restarts the
    /// loop. Timeline from the stop call: DelayStop at 1.2 s, DisableBonus at 2.2 s and GenerateTri
    /// at 2.7 s, so the restarted loop already sees isBonusPowerup as false.
    /// </summary>
    void DelayStop()
    {
		GameLogic.bonus_Time = 4f;
        NGUITools.SetActiveSelf(PlayerControll._instance.shield.gameObject, false);
        angleOffset = 0;
        PlayerControll.GlobalSpeed = 1f;
        invokeTime = 1.75f;
        starWaitTime = 0.15f;
		GameLogic.bonus_Eligible_Timer = 0;
        isBonusEligible = false;
        PlayerControll._instance.bonusTrailParticle.SetActive(false);
        PlayerControll._instance.playerMotion.enabled = false;
        Invoke("GenerateTri", 1.5f);
        Invoke("DisableBonus", 1f);
    }

    /// <summary>
    /// CancelAllInvoke must run first to stop the fast powerup loop. Its CancelInvoke targets only
    /// GenerateTri, so the DelayStop scheduled next is unaffected, while the iTween eases
    /// GlobalSpeed linearly from its current value to 1 over the same 1.2 s.
    /// </summary>
    public void StopBonusPowerup()
    {
        CancelAllInvoke();
        Invoke("DelayStop", 1.2f);
        iTween.ValueTo(gameObject, iTween.Hash("from", PlayerControll.GlobalSpeed, "to", 1.0f, "time", 1.2f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// iTween update target for the speed tween; each update writes the tweened value straight into
    /// the shared PlayerControll.GlobalSpeed.
    /// </summary>
    void tweenOnUpdateCallBack(float newValue)
    {
        PlayerControll.GlobalSpeed = newValue;
    }

    /// <summary>
    /// Places a point or star and returns the base angle it used; unlike LaunchTri, it does not
    /// apply angleOffset. Without isDefined, the base is the player's current z, which is returned
    /// so that follow-up points can share it. With isDefined, the base is DefinedAngle and 0 is
    /// returned. Before the game starts, it returns 0 and does nothing.
    /// </summary>
    float LaunchPoint(RoundElement rElement, float angle, bool isDefined, float DefinedAngle)
    {
        if (!GameData.isStarted)
            return 0;
        if (!isDefined)
        {
            NGUITools.SetActiveSelf(rElement.gameObject, true);
            Vector3 Angle = rElement.transform.localRotation.eulerAngles;
            Angle.z = PlayerControll.localTransform.localRotation.eulerAngles.z - angle;
            rElement.transform.localRotation = Quaternion.Euler(Angle);
            rElement.isAvailable = false;

            if (rElement.shapeType == RoundElement.ShapeType.PointIN || rElement.shapeType == RoundElement.ShapeType.PointOUT)
            {
                // Rewinds the scale tween and sets its range to 0 to 1, so a point grows in over
                // 0.5 s; a star is simply reset to full scale.
                rElement.ts.ResetToBeginning();
                rElement.ts.from.Set(0, 0, 0);
                rElement.ts.to.Set(1, 1, 1);
                rElement.ts.PlayForward();
                rElement.ts.duration = 0.5f;
            }

            if (rElement.shapeType == RoundElement.ShapeType.STAR)
            {
                rElement.ts.transform.localScale = Vector3.one;
            }
            return PlayerControll.localTransform.localRotation.eulerAngles.z;
        }
        else
        {
            if (rElement.shapeType == RoundElement.ShapeType.PointIN || rElement.shapeType == RoundElement.ShapeType.PointOUT)
            {
                rElement.ts.ResetToBeginning();
                rElement.ts.from.Set(0, 0, 0);
                rElement.ts.to.Set(1, 1, 1);
                rElement.ts.duration = 0.5f;
                rElement.ts.PlayForward();
            }
            if (rElement.shapeType == RoundElement.ShapeType.STAR)
            {
                rElement.ts.transform.localScale = Vector3.one;
            }
            NGUITools.SetActiveSelf(rElement.gameObject, true);
            Vector3 Angle = rElement.transform.localRotation.eulerAngles;
            // A defined placement ignores the player's current rotation: z = DefinedAngle - angle.
            // For example, a captured z of 40 and an angle of 120 give -80.
            Angle.z = DefinedAngle - angle;
            rElement.transform.localRotation = Quaternion.Euler(Angle);
            rElement.isAvailable = false;
            return 0;
        }
    }

    /// <summary>
    /// Places a single outer point with no follow-ups, using the first free element. Nothing
    /// happens when the pool is exhausted.
    /// </summary>
    void GenerateOUTPoint(float angle, bool isDefined, float DefinedAngle)
    {
        for (int i = 0; i < PointsOUT.Length; i++)			
        {
            if (PointsOUT[i].isAvailable)
            {
                LaunchPoint(PointsOUT[i], angle, isDefined, DefinedAngle);
                break;
            }
        }
    }

    void GenerateINPoint(float angle, bool isDefined, float DefinedAngle)
    {
        for (int i = 0; i < PointsIN.Length; i++)		
        {
            if (PointsIN[i].isAvailable)
            {
                LaunchPoint(PointsIN[i], angle, isDefined, DefinedAngle);
                break;
            }
        }
    }

    /// <summary>
    /// Cluster coroutine: it launches an outer point at 100 and captures the player's z at that
    /// moment. ran 0 stops at one point, 1 adds outer points at 120 and 140, 2 adds an inner point
    /// at 120 and then an outer one at 140, and 3 adds one inner point at 120. Every follow-up uses
    /// the captured angle, so the cluster stays in line while the player keeps rotating during the
    /// starWaitTime waits.
    /// </summary>
    IEnumerator GenerateOUTPoint()
    {
        for (int i = 0; i < PointsOUT.Length; i++)			
        {
			if (PointsOUT[i].isAvailable)
            {
                float currentAngle = LaunchPoint(PointsOUT[i], 100, false, 0);
                int ran = Random.Range(0, 4);
                if (ran == 1)
                {
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateOUTPoint(120, true, currentAngle);
                    
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateOUTPoint(140, true, currentAngle);
                }
                if (ran == 2)
                {
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateINPoint(120, true, currentAngle);
                   
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateOUTPoint(140, true, currentAngle);
                }
                if (ran == 3)
                {
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateINPoint(120, true, currentAngle);                    
                }
                break;

                }
            }
        }

    /// <summary>
    /// Counterpart of the outer cluster: an inner point at 100, then ran 1 adds two inner points, 2
    /// adds an outer point and then an inner one, and 3 adds one outer point, all relative to the
    /// captured angle.
    /// </summary>
    IEnumerator GenerateINPoint()
    {
        for (int i = 0; i < PointsIN.Length; i++)		
        {
			if (PointsIN[i].isAvailable)
            {
                int ran = Random.Range(0, 4);
                float currentAngle = LaunchPoint(PointsIN[i], 100, false, 0);
                if (ran == 1)
                {
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateINPoint(120, true, currentAngle);
                    
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateINPoint(140, true, currentAngle);
                }
                else if (ran == 2)
                {
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateOUTPoint(120, true, currentAngle);
                    
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateINPoint(140, true, currentAngle);
                }
                else if (ran == 3)
                {
                    yield return new WaitForSeconds(starWaitTime);
                    GenerateOUTPoint(120, true, currentAngle);                    
                }
                break;
            }
        }
    }

    /// <summary>
    /// Outside the powerup, points appear on the ring opposite to PlayerControll.isOut, so inner
    /// points appear when the player is out. During the powerup they appear on the same ring as the
    /// player.
    /// </summary>
    void GeneratePoint()
    {
        if (PlayerControll.isOut)
        {
            if (!isBonusPowerup)
            {
                StartCoroutine(GenerateINPoint());
            }
            else
            {
                StartCoroutine(GenerateOUTPoint());
            }
        }
        else
        {
            if (!isBonusPowerup)
            {
                StartCoroutine(GenerateOUTPoint());
            }
            else
            {
                StartCoroutine(GenerateINPoint());
            }
        }
    }
}
