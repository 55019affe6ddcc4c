/*
 * Runs the per-frame brain of an AI-controlled Player. doAI first measures the depth gap to the
 * current target. It then freezes everything at game over and re-picks the closest enemy when
 * stateFrame % 30 is 1. After that it runs each if block whose state constant matches state. Idle
 * and intro states hand over to introState or defaultState. The walking states steer toward a
 * targetPos placed around targetObj. On think frames they roll Common.Rnd against item and GameUI
 * numbers to choose an attack, jump, roll, block or super, usually followed by sendAction. The
 * blocks are plain ifs, not else-ifs, so a setState can let a later block run in the same call
 * unless a return comes first. Fields such as angle, targetAngle, targetDist, walkSpeed, dirX,
 * dirZ, endFrame and defaultState carry plans from frame to frame and from state to state.
 */
using Rewired;
using UnityEngine;

public partial class Player : Character
{
    /// <summary>
    /// Performs one step of the AI state machine, counting time in frames. stateFrame measures time
    /// inside the current state. Common.FrameCount() serves as an absolute clock for deadlines such
    /// as endFrame, invFrame, aiLockWalkFrame and aiSuperFrame. The order of the prelude matters:
    /// depth gap, then the game-over freeze, then retargeting, and only then the state blocks. A
    /// state block that changes state and does not return lets every later block test the new state
    /// in the same call.
    /// </summary>
    private void doAI()
    {
        // depthGap is only the z gap to the target, not a full distance. Every "depthGap < 2f" test below
        // therefore means "within 2 units in depth" and says nothing about x or y. With no target,
        // depthGap stays 0 and would pass those tests, so each state that uses it checks targetObj
        // first.
        float depthGap = 0f;
        if (targetObj)
        {
            depthGap = Mathf.Abs(targetObj.pos.z - pos.z);
        }
        // The game-over freeze comes after depthGap is measured but before retargeting. Once the game
        // is over, no state logic runs: velocity is zeroed and the current animation is held at
        // speed 0 every frame.
        if (GameUI.state == GameUI.ST_GAMEOVER)
        {
            vel = Vector3.zero;
            setAnimSpeed(animName, 0f);
            return;
        }
        // Retargeting happens when stateFrame % 30 is 1, which is state frames 1, 31, 61 and so
        // on. It also happens once on the frame right after GameUI.freezeAIFrame. So a freshly
        // entered state and the end of an AI freeze both get a new closest enemy. Between those
        // frames targetObj keeps its old pick, even if another enemy has come nearer.
        if (stateFrame % 30 == 1 || Common.FrameCount() == GameUI.freezeAIFrame + 1)
        {
            // targetObj takes whatever getClosestEnemy returns. targetID is refreshed only when
            // that result is truthy, so an empty search clears targetObj but leaves targetID
            // holding the previous target's ID. Decision blocks compare targetID with
            // Common.getMyPlayerID(), so that stale ID still counts there.
            targetObj = MapManager.getClosestEnemy(this);
            if (targetObj)
            {
                targetID = targetObj.objectID;
            }
        }
        // Idle keeps the object hidden and invulnerable until a timer or a nearby target wakes it.
        // It leaves through introState or defaultState. The block always ends with the return at
        // its bottom, so no later block runs while state is AIIDLE.
        if (state == AIIDLE)
        {
            // On the first idle frame the object is flagged idle and the item's idle animation
            // starts. Every renderer in render is also switched off, except on the result screen,
            // where the model stays visible. A null render array skips the loop.
            if (stateFrame == 1)
            {
                isIdle = true;
                doAnim(item.idleAnim, 1f);
                if (GameUI.state != GameUI.ST_RESULT && (render != null))
                {
                    int i = 0;
                    while (i < render.Length)
                    {
                        render[i].enabled = false;
                        i++;
                    }
                }
            }
            // Facing is rewritten on every idle frame. Under this file's yaw convention (Atan2(dx,
            // dz) in degrees, so 90 is +x), 225 leans toward -x. It switches to 135, leaning
            // toward +x, when the main player is further right than this object. With no main
            // player the 225 default stands.
            transform.eulerAngles = new Vector3(0f, 225f, 0f);
            Player mainPlayer = GetMainPlayer();
            if (mainPlayer && (mainPlayer.pos.x > pos.x))
            {
                transform.eulerAngles = new Vector3(0f, 135f, 0f);
            }
            // The camera test subtracts 15 from the camera's y before comparing it with pos.y. So
            // the point the camera is treated as looking at sits 15 units below the camera itself.
            Vector3 cameraPos = MyCamera.getInstance().transform.position;
            // The reveal box uses half-widths in x, y and z. Platformer maps use 7, 7 and 2, so a
            // player has to be almost on this object's depth line. Other maps use 5, 7 and 8,
            // which is narrower in x but deep in z.
            float introShowDistX = isPlatformer ? 7 : 5;
            float introShowDistY = isPlatformer ? 7 : 7;
            float introShowDistZ = isPlatformer ? 2 : 8;
            // Without GameUI.hasIdleWait all three half-widths become 100. This turns the camera
            // box and the target box below into a 200-unit-wide cube, so almost any position
            // qualifies.
            if (!GameUI.hasIdleWait)
            {
                float wideDist = 100f;
                introShowDistZ = wideDist;
                introShowDistY = wideDist;
                introShowDistX = wideDist;
            }
            // This loop only arms the timer. It needs a player sharing this object's camBound, the
            // camera and the player inside the box, GameUI.stateFrame above 10, this state past
            // frame 5, and the player freeze already over. The endFrame == 0 test arms it once, so
            // later passes and later frames cannot push the deadline further out.
            for (int j = 0; j < GameUI.playerList.Count; j++)
            {
                GameObj playerObj = (GameObj)GameUI.playerList[j];
                if (playerObj && GameUI.stateFrame > 10 && (stateFrame > 5) && (camBound == playerObj.camBound) && Mathf.Abs(cameraPos.x - pos.x) < introShowDistX && Mathf.Abs((cameraPos.y - 15f) - pos.y) < introShowDistY && Mathf.Abs(playerObj.pos.z - pos.z) < introShowDistZ && GameUI.freezePlayerFrame < Common.FrameCount() && (endFrame == 0))
                {
                    // idleTime counts in blocks of 30 frames. For example, idleTime 4 at frame
                    // 1000 gives endFrame 1120.
                    endFrame = Common.FrameCount() + (idleTime * 30);
                }
            }
            // invFrame is kept two frames past the current frame on every idle frame. It never
            // lapses while idling and lapses two frames after the object stops refreshing it.
            invFrame = Common.FrameCount() + 2;
            // The 99999 bound really compares the armed delay, because FrameCount() appears on
            // both sides. With idleTime 4 the delay is 120, which is below 99999, so isIdle clears
            // as soon as the timer is armed. A delay of 99999 frames or more keeps isIdle set and
            // also fails the matching term in the proximity wake below.
            if ((endFrame > 0) && (endFrame < (Common.FrameCount() + 99999)))
            {
                isIdle = false;
            }
            // Once FrameCount passes the armed deadline, the object leaves idle for defaultState.
            // The return at the end of the block still stops later blocks in this call.
            if ((endFrame > 0) && (Common.FrameCount() > endFrame))
            {
                setState(defaultState);
            }
            // Objects on team 1 ignore timers and proximity. They leave idle once the global
            // GameUI.stateFrame passes 60.
            if ((teamID == 1) && (GameUI.stateFrame > 60))
            {
                isIdle = false;
                setState(defaultState);
            }
            // This is a second wake path that does not wait for the timer. A target inside the
            // same half-width box, measured around this object's own position rather than the
            // camera, wakes it at once.
            for (int k = 0; k < GameUI.playerList.Count; k++)
            {
                GameObj otherPlayer = (GameObj)GameUI.playerList[k];
                if (otherPlayer && GameUI.stateFrame > 10)
                {
                    // With hasIdleWait, the player in the loop has to share this object's
                    // camBound. Without it, any player counts. The target test itself is the same
                    // either way.
                    if (!GameUI.hasIdleWait || (camBound == otherPlayer.camBound))
                    {
                        // The endFrame < now + 99999 term also holds when endFrame is still 0, so
                        // an unarmed timer does not block this wake. The player-freeze test means
                        // nothing wakes before GameUI.freezePlayerFrame has passed.
                        if (targetObj && Mathf.Abs(targetObj.pos.x - pos.x) < introShowDistX && Mathf.Abs(targetObj.pos.y - pos.y) < introShowDistY && Mathf.Abs(targetObj.pos.z - pos.z) < introShowDistZ && ((endFrame < (Common.FrameCount() + 99999)) && (GameUI.freezePlayerFrame < Common.FrameCount())))
                        {
                            isIdle = false;
                            // introState above 0 picks the intro state first. Zero or less goes
                            // straight to defaultState. Later players in the loop can call
                            // setState again with the same choice.
                            if (introState > 0)
                            {
                                setState(introState);
                            }
                            else
                            {
                                setState(defaultState);
                            }
                        }
                    }
                }
            }
            // Returning here keeps idle from falling into the blocks below, even after one of the
            // setState calls above has changed state.
            return;
        }
        // This intro walks forward with light gravity until it is blocked, then hops with a
        // forward double jump.
        if (state == AI_RUMBLEINTRO)
        {
            if (stateFrame == 1)
            {
                // Walk animation speed and forward velocity at 1.5 times walkSpeed are set only
                // when stateFrame is 1. This block does not refresh them later, and grav.y -0.01
                // is the same gravity most walking states use.
                doAnim(walkAnim, 1.5f);
                vel = transform.forward * walkSpeed * 1.5f;
                grav.y = -0.01f;
            }
            // invFrame is held 30 frames ahead throughout the walk.
            invFrame = Common.FrameCount() + 30;
            // Being stuck is measured as movement since oldPos: less than 0.01 units after frame
            // 10. vel is set again to the forward walk speed after setState, so the double jump
            // carries on in the facing direction. The AIDOUBLEJUMP block comes later in this
            // method, so it is tested in the same call with the new state.
            if ((Common.getDist3(oldPos, pos) < 0.01f) && (stateFrame > 10))
            {
                setState(AI_DOUBLEJUMPFORWARD);
                vel = transform.forward * walkSpeed * 1.5f;
            }
        }
        // This is the rider state for an object sitting on objMount. The rider steers the mount's
        // angle, targetAngle and vel, and pins itself to its parent each frame.
        if (state == AI_BIKE)
        {
            if (stateFrame == 1)
            {
                // Without a mount, the state returns to defaultState, sends that change and stops
                // before any objMount field is touched.
                if (!objMount)
                {
                    setState(defaultState);
                    sendAction();
                    return;
                }
                // endFrame is set to the current frame. The turn check below (stateFrame % 10 ==
                // 1) cannot fire on this same frame, because it needs FrameCount strictly past
                // endFrame. It fires first at stateFrame 11.
                endFrame = Common.FrameCount();
                // The mount is set up as a hazard. It takes the rider's team, 70 percent of the
                // rider's baseDamage, fallDamage 100 and a hurtImpact of 0.1 in x and y. fallPoint
                // is set on the rider, not the mount.
                objMount.teamID = teamID;
                objMount.damage = baseDamage * 0.7f;
                objMount.isInvFall = true;
                objMount.fallDamage = 100;
                objMount.hurtImpact.x = 0.1f;
                objMount.hurtImpact.y = 0.1f;
                fallPoint = 10;
                // The model yaw in degrees is converted to radians for angle and targetAngle. For
                // example, 90 degrees becomes about 1.571, and the first push vel.x = sin(1.571) *
                // 0.1 = 0.1 heads along +x.
                objMount.angle = objMount.targetAngle = objMount.transform.eulerAngles.y / 180f * Mathf.PI;
                objMount.vel.x = Mathf.Sin(objMount.angle) * 0.1f;
            }
            // At stateFrame 40 the mount commits to riding along x. dirX comes from the sign of
            // vel.x, and targetAngle becomes plus or minus a quarter turn, so Sin gives full x
            // thrust and Cos gives none.
            if (stateFrame == 40)
            {
                dirX = (objMount.vel.x > 0) ? 1 : -1;
                objMount.targetAngle = dirX * Mathf.PI * 0.5f;
            }
            // Velocity damping is rewritten every frame: 0.9 on x and 0.96 on z.
            objMount.velDamp.x = 0.9f;
            objMount.velDamp.z = 0.96f;
            // Every 10 frames three things happen: the ride animation restarts, defaultState is
            // reset to the first entry of item.aiList, and the mount's angle moves toward
            // targetAngle through Common.turnTo with a step of 0.5.
            if (stateFrame % 10 == 1)
            {
                GetComponent<Animation>().Play(rideAnim);
                defaultState = item.aiList[0];
                // When an armed endFrame has passed, it is cleared to 0 and targetAngle points
                // toward the target's side in x. A target to the right gives 1.5707964, a quarter
                // turn toward +x. A target to the left gives 4.712389, three quarter turns toward
                // -x. Equal x leaves targetAngle unchanged.
                if ((endFrame > 0) && (Common.FrameCount() > endFrame))
                {
                    endFrame = 0;
                    if (targetObj)
                    {
                        if (pos.x < targetObj.pos.x)
                        {
                            objMount.targetAngle = 1.5707964f;
                        }
                        if (pos.x > targetObj.pos.x)
                        {
                            objMount.targetAngle = 4.712389f;
                        }
                    }
                }
                objMount.angle = Common.turnTo(objMount.angle, objMount.targetAngle, 0.5f);
                // The mount's model yaw follows angle, converted from radians back to degrees.
                objMount.transform.eulerAngles = new Vector3(0f, objMount.angle * 180f / Mathf.PI, 0f);
            }
            // Only the owning client sends the mount's and the rider's actions, every 100 frames,
            // starting at stateFrame 1.
            if (((stateFrame % 100) == 1) && (ownerID == Common.getMyPlayerID()))
            {
                objMount.sendAction();
                sendAction();
            }
            // The rider's localPosition is zeroed every frame, which keeps it on its parent's
            // origin.
            transform.localPosition = Vector3.zero;
            // dirX follows the sign of the mount's x velocity. An x velocity of exactly 0 keeps
            // the last dirX.
            if (objMount.vel.x > 0)
            {
                dirX = 1;
            }
            if (objMount.vel.x < 0)
            {
                dirX = -1;
            }
            // Ground is sampled 6 units ahead in dirX, starting 50 units up. A floor more than 3
            // above or more than 2 below the rider sets targetAngle to dirX * -PI/2, the opposite
            // x heading. For example, riding +x (dirX 1) gives -PI/2, whose Sin is -1, and the %10
            // turn then swings the mount around.
            float groundHeight = Common.getGroundHeight(((pos + (Vector3.right * dirX * 6f)) + (Vector3.up * 50f)));
            if (((groundHeight > (pos.y + 3f))) || ((groundHeight < (pos.y - 2f))))
            {
                objMount.targetAngle = dirX * Mathf.PI * -0.5f;
            }
            if (targetObj)
            {
                // While no turn is pending (endFrame 0), passing the target arms one. Being right
                // of the target without moving left, or left of it without moving right, sets
                // endFrame 240 frames ahead. The %10 block then turns back toward the target after
                // that deadline.
                if (endFrame == 0)
                {
                    if ((pos.x > targetObj.pos.x) && (objMount.vel.x >= 0f))
                    {
                        endFrame = Common.FrameCount() + 240;
                    }
                    if ((pos.x < targetObj.pos.x) && (objMount.vel.x <= 0f))
                    {
                        endFrame = Common.FrameCount() + 240;
                    }
                }
                // Depth steering only happens while the mount is heading toward the target in x.
                // vel.z is nudged by 0.008 per frame toward the target's z, and equal z gets no
                // nudge.
                if ((pos.x < targetObj.pos.x) && (objMount.vel.x > 0f))
                {
                    if (pos.z < targetObj.pos.z)
                    {
                        objMount.vel.z += 0.008f;
                    }
                    if (pos.z > targetObj.pos.z)
                    {
                        objMount.vel.z -= 0.008f;
                    }
                }
                if ((pos.x > targetObj.pos.x) && (objMount.vel.x < 0f))
                {
                    if (pos.z < targetObj.pos.z)
                    {
                        objMount.vel.z += 0.008f;
                    }
                    if (pos.z > targetObj.pos.z)
                    {
                        objMount.vel.z -= 0.008f;
                    }
                }
            }
            // Thrust is added every frame from angle: sin(angle) * 0.018 on x and cos(angle) *
            // 0.009 on z. At a quarter turn all 0.018 goes into x, and damping of 0.9 keeps the
            // speed bounded.
            objMount.vel.x += Mathf.Sin(objMount.angle) * 0.018f;
            objMount.vel.z += Mathf.Cos(objMount.angle) * 0.009f;
            // The area attack switches on when stateFrame is a multiple of 100 and off when the
            // remainder is 95. So it is live from frame 100 to 194, off from 195 to 199, and live
            // again at 200. areaAttackID rises with each activation, and the hitbox is placed 1 up
            // and 0.6 forward with unit scale and no rotation.
            if ((stateFrame % 100) == 0)
            {
                areaAttackID++;
                areaAttack.transform.localPosition = new Vector3(0f, 1f, 0.6f);
                areaAttack.transform.localScale = new Vector3(1f, 1f, 1f);
                areaAttack.transform.localEulerAngles = Vector3.zero;
                areaAttack.SetActive(true);
            }
            if ((stateFrame % 100) == 95)
            {
                areaAttack.SetActive(false);
            }
        }
        // These are launch states for the three air moves. They jump for 10 frames and then hand
        // over to the matching S_ state.
        if (((state == AI_AIRCOMBO) || (state == AI_AIRGESTURE)) || (state == AI_AIRSUPER))
        {
            // The launch sets vel.y to 0.3 against gravity of -0.009 per frame, and starts
            // jumpAnim with 0 as its second argument.
            if (stateFrame == 1)
            {
                grav.y = -0.009f;
                vel.y = 0.3f;
                doAnim(jumpAnim, 0f);
            }
            // On frame 10 the state is replaced. Each test reads state as it is at that moment,
            // and no block in this method handles the S_ states it moves to.
            if (stateFrame == 10)
            {
                if (state == AI_AIRCOMBO)
                {
                    setState(S_AIRCOMBO);
                }
                if (state == AI_AIRGESTURE)
                {
                    setState(S_AIRGESTURE);
                }
                if (state == AI_AIRSUPER)
                {
                    setState(S_AIRSUPER);
                }
            }
            // A landing after frame 1 returns to defaultState. Frame 1 is left out because the
            // object can still be grounded in the frame the jump velocity is first set.
            if ((stateFrame > 1) && control.isGrounded)
            {
                setState(defaultState);
            }
        }
        // This is the jump family shared by plain, forward and short jumps. Many decision branches
        // below enter AIJUMP and then set vel themselves.
        if (((state == AI_SHORTJUMP) || (state == AIJUMP)) || (state == AIJUMPFORWARD))
        {
            if (stateFrame == 1)
            {
                // The box collider becomes 1 by 1.2 by 0.5, centred 0.8 up, for the jump. The
                // somersault and the double jump set the same box.
                GetComponent<BoxCollider>().center = new Vector3(0f, 0.8f, 0f);
                GetComponent<BoxCollider>().size = new Vector3(1f, 1.2f, 0.5f);
                invFrame = Common.FrameCount() + 3;
                // Gravity scales with the square of aiJumpSpeedRatio and launch speed with the
                // ratio itself. This keeps the peak height v*v/(2g) unchanged and only changes the
                // pace. For example, ratio 2 doubles vel.y and quadruples gravity, so the object
                // reaches the same height in half the frames. Forward distance, vel.x times flight
                // time, also stays the same.
                grav.y = (item.jumpGravY * GameUI.aiJumpSpeedRatio) * GameUI.aiJumpSpeedRatio;
                vel.y = item.jumpVelY * GameUI.aiJumpSpeedRatio;
                // dirX comes from the model yaw: a yaw under 180 degrees counts as facing +x.
                dirX = transform.eulerAngles.y < 180f ? 1 : -1;
                // Only the forward and short variants set horizontal speed here. Plain AIJUMP does
                // not assign vel.x or vel.z in this block, so values a caller set stay in place.
                if (state == AIJUMPFORWARD)
                {
                    vel.x = (dirX * 0.07f) * GameUI.aiJumpSpeedRatio;
                }
                // The short jump replaces the whole vel with 0.09 along transform.forward. It then
                // sets a lower, faster-falling arc: vel.y 0.2 against gravity -0.012, both scaled
                // the same way as above.
                if (state == AI_SHORTJUMP)
                {
                    vel = (transform.forward * 0.09f) * GameUI.aiJumpSpeedRatio;
                    grav.y = (-0.012f * GameUI.aiJumpSpeedRatio) * GameUI.aiJumpSpeedRatio;
                    vel.y = 0.2f * GameUI.aiJumpSpeedRatio;
                }
                doAnim(jumpAnim, 0f);
            }
            // Air attack timing works like this. After item.flyKickFrame, if the target is within
            // aiAttackRange.x in 3D and its y is within 1 of pos.y + vel.y * 7 (a straight-line
            // guess of this object's height seven frames later), the held jump animation is
            // released at speed 1.
            if (((stateFrame > item.flyKickFrame) && targetObj) && ((Common.getDist3((targetObj.pos - pos)) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.y - (pos.y + (vel.y * 7f))) < 1f)))
            {
                setAnimSpeed(animName, 1f);
            }
            // Frame 30 releases the animation anyway, whatever the target does.
            if (stateFrame == 30)
            {
                setAnimSpeed(animName, 1f);
            }
            if ((stateFrame > 1) && control.isGrounded)
            {
                setState(defaultState);
            }
        }
        // The somersault is a flip hop: vel.y 0.2, gravity -0.009 and 0.14 per frame in dirX. It
        // ends on landing like the jumps.
        if (state == AI_SOMERSAULT)
        {
            if (stateFrame == 1)
            {
                GetComponent<BoxCollider>().center = new Vector3(0f, 0.8f, 0f);
                GetComponent<BoxCollider>().size = new Vector3(1f, 1.2f, 0.5f);
                grav.y = -0.009f;
                vel.y = 0.2f;
                vel.x = dirX * 0.14f;
                doAnim(flipAnim, 1f);
            }
            if ((stateFrame > 1) && control.isGrounded)
            {
                setState(defaultState);
            }
        }
        // The double jump lifts with the item's jump values, then adds a second lift with a flip.
        if ((state == AIDOUBLEJUMP) || (state == AI_DOUBLEJUMPFORWARD))
        {
            if (stateFrame == 1)
            {
                GetComponent<BoxCollider>().center = new Vector3(0f, 0.8f, 0f);
                GetComponent<BoxCollider>().size = new Vector3(1f, 1.2f, 0.5f);
                // The first lift uses item.jumpGravY and item.jumpVelY without aiJumpSpeedRatio,
                // unlike AIJUMP. Only the forward version sets vel.x (0.07 in dirX), so a caller's
                // vel.x stays for AIDOUBLEJUMP.
                grav.y = item.jumpGravY;
                vel.y = item.jumpVelY;
                if (state == AI_DOUBLEJUMPFORWARD)
                {
                    vel.x = dirX * 0.07f;
                }
                doAnim(jumpAnim, 0f);
            }
            // The second lift comes on frame 12 for the forward version and frame 16 otherwise. It
            // resets vel.y to 0.22 and plays flipAnim.
            int flipFrame = state == AI_DOUBLEJUMPFORWARD ? 12 : 16;
            if (stateFrame == flipFrame)
            {
                vel.y = 0.22f;
                doAnim(flipAnim, 1f);
            }
            // Frame 60 releases the animation speed whatever the target does.
            if (stateFrame == 60)
            {
                setAnimSpeed(animName, 1f);
            }
            // After the flip, a target within 2 of pos.y + item.jumpAttackOffsetY and within 4 in
            // 3D brings back jumpAnim, if another animation is showing, at full speed.
            if (((stateFrame > flipFrame) && targetObj) && ((Mathf.Abs(targetObj.pos.y - (pos.y + item.jumpAttackOffsetY)) < 2f) && (Common.getDist3(pos, targetObj.pos) < 4f)))
            {
                if (animName != jumpAnim)
                {
                    doAnim(jumpAnim, 1f);
                }
                setAnimSpeed(animName, 1f);
            }
            if ((stateFrame > 1) && control.isGrounded)
            {
                setState(defaultState);
            }
        }
        // The grab only starts item.aiGrabAnim on its first frame. Nothing in this block ends the
        // state.
        if ((state == AI_GRAB) && (stateFrame == 1))
        {
            doAnim(item.aiGrabAnim, 1f);
        }
        // The roll is a level slide that stays invulnerable and ends after 30 frames.
        if (state == AIROLL)
        {
            // The roll clears vertical speed and gravity, so it slides flat. If there is no x
            // speed it gets 0.16 in dirX. An x speed set by a caller, as the backward roll for
            // AI_SMITH does, is kept.
            if (stateFrame == 1)
            {
                doAnim(flipAnim, 1f);
                vel.y = 0f;
                grav.y = 0f;
                if (vel.x == 0)
                {
                    vel.x = dirX * 0.16f;
                }
            }
            // invFrame stays two frames ahead through the whole roll, and stateFrame 31 ends it.
            invFrame = Common.FrameCount() + 2;
            if (stateFrame > 30)
            {
                setState(defaultState);
            }
        }
        // The carrier holds another object overhead while walking a plan around the target, and
        // may throw.
        if (state == AI_CARRY)
        {
            // The carry animation is requested every frame with its default speed, and gravity is
            // reset to -0.01.
            doAnim(carryAnim);
            grav.y = -0.01f;
            GameObj objHold = null;
            // The held object is found through grabbedID in MapManager.objectMap. A missing entry,
            // or one whose grabberID is not this objectID, drops back to defaultState and ends the
            // call.
            if (grabbedID != null)
            {
                objHold = (GameObj)MapManager.objectMap[grabbedID];
            }
            if (!objHold)
            {
                setState(defaultState);
                return;
            }
            if ((objHold.grabberID != objectID))
            {
                setState(defaultState);
                return;
            }
            // With no target or a dead one, the carrier switches to doAIFollow and returns before
            // any targetObj field is used.
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            // The owning client sends an action every 200 frames, starting at stateFrame 1.
            if (((stateFrame % 200) == 1) && (ownerID == Common.getMyPlayerID()))
            {
                sendAction();
            }
            // The held object is placed 2.2 units above the carrier, times the carrier's y scale.
            // For example, a scale of 1.5 puts it 3.3 up. Both its transform and its pos field are
            // written, and it copies the carrier's yaw.
            Vector3 carrierPos = transform.position;
            Vector3 liftOffset = Vector3.up * 2.2f;
            Vector3 localScale = transform.localScale;
            Vector3 carryPos = carrierPos + ((liftOffset * localScale.y));
            objHold.transform.position = carryPos;
            objHold.pos = carryPos;
            objHold.transform.eulerAngles = transform.eulerAngles;
            // When the carrier is grounded its vertical speed is cleared.
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            // Every 150 frames a new plan is drawn. targetAngle is the current bearing minus 1
            // plus a Common.Rnd(2f, this) value, and targetDist is 5 plus Common.Rnd(3). Speed is
            // 0.8 times defaultWalkSpeed times GameUI.aiWalkRatio.
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 0.8f;
                targetDist = 5 + Common.Rnd(3);
                // A roll under 40 switches to a direct approach. targetAngle = Atan2(dirX, dirZ *
                // 0.3) and targetDist is attack range minus 0.5, walked at 1.5 times the scaled
                // speed.
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                // A roll under 15 adds 3 radians to targetAngle, sending the stand point round
                // toward the far side. Speed becomes 1.5 times defaultWalkSpeed without
                // aiWalkRatio.
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            // Every 20 frames, a fallen target widens targetDist to 5 plus Rnd(6), and angle turns
            // toward targetAngle. targetPos is rebuilt targetDist back along angle, with depth
            // scaled by 0.8, unless aiLockWalkFrame is still ahead. For example, angle PI/2 and
            // targetDist 4 give targetObj.pos + (-4, 0, about 0).
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            // When doPlatformAI returns true, this call ends and the walk and the decisions below
            // are skipped.
            if (doPlatformAI())
            {
                return;
            }
            // On platformer maps targetPos keeps the carrier's own depth, so walking moves only in
            // x.
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            // The walk is all-or-nothing. x and z speed are cleared, then set to full walkSpeed
            // only when the gap is more than walkSpeed. z moves 1.3 times faster. For example,
            // with walkSpeed 0.05 and an x gap of 0.04, vel.x stays 0.
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            // Once within walkSpeed of targetPos on both axes, any boosted plan speed drops back
            // to defaultWalkSpeed times aiWalkRatio.
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            // Facing follows the target itself, not targetPos. Atan2(dx, dz) in radians is turned
            // into degrees, so a target straight along +x gives 90.
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            // Decisions run when stateFrame % thinkInterval is 1 and the carrier is grounded. This
            // needs thinkInterval of at least 2, since any number mod 1 is 0. With thinkInterval
            // 20, for example, decisions come on frames 1, 21, 41 and so on.
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                // Only the owning client, or the client whose own player is the target, decides
                // here. The result is shared with sendAction.
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    // The throw needs a ground-plane distance between 2 and 5, a height gap under
                    // 5, the target no more than 2 above the carrier, and a roll under 30.
                    if ((heightGap < 5f) && (targetObj.pos.y < (pos.y + 2f)) && ((groundDist > 2f) && (groundDist < 5f)) && (Common.Rnd(100, this) < 30))
                    {
                        setState(S_THROW);
                        sendAction();
                        return;
                    }
                }
            }
        }
        // This is the ordinary walker. It plans a stand point around the target, claims a flank,
        // walks there and attacks on think frames. It always returns at its end.
        if (state == AIWALK)
        {
            // On the first frame the walker readies blocking, resets gravity, and destroys any
            // mount object it still has.
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
                if (objMount)
                {
                    Destroy(objMount.gameObject);
                }
            }
            // Walk animation speed follows the distance moved since oldPos times 15. For example,
            // 0.06 units per frame gives 0.9.
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            // A walker more than item.aiRemoveRange.y from the target in height, or more than
            // aiRemoveRange.x in x, removes itself from the map and stops.
            if ((Mathf.Abs(targetObj.pos.y - pos.y) > item.aiRemoveRange.y) || (Mathf.Abs(targetObj.pos.x - pos.x) > item.aiRemoveRange.x))
            {
                MapManager.GetInstance().removeObject(this);
                return;
            }
            // The owning client sends an action every 200 frames.
            if (((stateFrame % 200) == 1) && (ownerID == Common.getMyPlayerID()))
            {
                sendAction();
            }
            // Every 150 frames a new plan starts: targetDist is 4 plus Rnd(3), or 2 plus Rnd(2) on
            // platformer maps, at 0.8 of the scaled walk speed.
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 0.8f;
                targetDist = 4 + Common.Rnd(3);
                if (isPlatformer)
                {
                    targetDist = 2 + Common.Rnd(2);
                }
                // Only the target's own closest enemy can pursue, at a roll under
                // GameUI.aiPersuePercent. Pursuing means standing at attack range minus 0.5.
                // Atan2(dirX, dirZ * 0.3) with dirX 1 and dirZ 1 is about 1.28 radians, mostly
                // along x, so the stand point lies mainly on the target's -x side, the side the
                // walker is on.
                if ((MapManager.getClosestEnemy(targetObj) == this) && (Common.Rnd(100, this) < GameUI.aiPersuePercent))
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                }
                // A roll under GameUI.aiCirclePercent adds 3 radians for a circling plan at 1.5
                // times defaultWalkSpeed.
                if (Common.Rnd(100, this) < GameUI.aiCirclePercent)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
                // Flank slots on the target work like this. enemyRight is claimed when approaching
                // from the right (dirX -1), and enemyLeft when approaching from the left. If the
                // own side is taken, the other empty slot is claimed and dirX is flipped to match.
                // If both slots are taken, nothing is claimed.
                if ((targetObj.enemyRight == null) && (dirX == -1))
                {
                    targetObj.enemyRight = this;
                }
                else if ((targetObj.enemyLeft == null) && (dirX == 1))
                {
                    targetObj.enemyLeft = this;
                }
                else if (targetObj.enemyRight == null)
                {
                    targetObj.enemyRight = this;
                    dirX = -1;
                }
                else if (targetObj.enemyLeft == null)
                {
                    targetObj.enemyLeft = this;
                    dirX = 1;
                }
                // A walker holding either slot, new or from before, overrides its plan. It stands
                // at attack range minus 0.5 on its flank, with a 0.2 depth factor in the angle, at
                // base scaled speed.
                if ((targetObj.enemyLeft == this) || (targetObj.enemyRight == this))
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                }
            }
            // A grounded walker keeps vel.y at -0.1 instead of 0.
            if (control.isGrounded)
            {
                vel.y = -0.1f;
            }
            // Every 20 frames, a falling or flying target pushes targetDist out to 8 plus Rnd(6),
            // and targetPos is rebuilt unless aiLockWalkFrame is still ahead.
            if ((stateFrame % 20) == 1)
            {
                if ((targetObj.state == S_FALL) || (targetObj.state == S_FLY))
                {
                    targetDist = 8 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    // Both attacks need the target within 2 in depth (depthGap) and 2.5 in height.
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        // The basic attack needs the x gap and the z gap inside the item's
                        // aiAttackRange, and a roll under item.aiAttackPercent. snapAngle is
                        // called before the state change.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            snapAngle();
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // If the basic attack fails, a 3D distance under 4 and a roll under 3
                        // choose the creative attack.
                        if ((Common.getDist3(pos, targetObj.pos) < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            snapAngle();
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                    }
                }
            }
            // This return keeps the blocks below from running while walking, even if no decision
            // was taken.
            return;
        }
        // The vigilante works in x only. It follows the target along x at a set offset, hops up
        // ledges, flips over drops and attacks on think frames.
        if (state == AI_TRASHVIGILANTE)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
            }
            // Unlike the other walkers, a missing or dead target here just ends the call without
            // doAIFollow. This check also comes before the animation update.
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                return;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((Mathf.Abs(targetObj.pos.y - pos.y) > item.aiRemoveRange.y) || (Mathf.Abs(targetObj.pos.x - pos.x) > item.aiRemoveRange.x))
            {
                MapManager.GetInstance().removeObject(this);
                return;
            }
            if (((stateFrame % 200) == 1) && (ownerID == Common.getMyPlayerID()))
            {
                sendAction();
            }
            if (control.isGrounded)
            {
                vel.y = -0.1f;
            }
            // Every 30 frames a falling or flying target sets targetDist to 1.5. No other line in
            // this state assigns targetDist, so it keeps that value or whatever an earlier state
            // left.
            if ((stateFrame % 30) == 1)
            {
                if ((targetObj.state == S_FALL) || (targetObj.state == S_FLY))
                {
                    targetDist = 1.5f;
                }
            }
            // targetPos.x is placed targetDist short of the target on this object's side.
            // targetPos.z is not updated here.
            if (targetObj)
            {
                dirX = (targetObj.pos.x > pos.x) ? 1 : -1;
                targetPos.x = targetObj.pos.x + (dirX * -targetDist);
            }
            // There is no z walking. x speed is set only when the object is more than 2 units from
            // targetPos.x, which gives a 4-unit-wide dead zone.
            vel.x = vel.z = 0f;
            if ((pos.x + 2f) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - 2f) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            // Every 20 frames a ledge check runs. A target within 5 in x and more than 3 above,
            // with ground more than 3 above at a point 1.5 forward, 5 up and 2 toward +z, starts a
            // double jump, without sendAction.
            if ((stateFrame % 20) == 1)
            {
                float groundHeight = Common.getGroundHeight(((pos + (transform.forward * 1.5f)) + (Vector3.up * 5f)) + (Vector3.forward * 2f));
                if ((Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (targetObj.pos.y > (pos.y + 3f)) && (groundHeight > (pos.y + 3f)))
                {
                    setState(AIDOUBLEJUMP);
                    return;
                }
            }
            // On every odd stateFrame, a drop of more than 2 just 1.5 ahead starts a somersault,
            // without sendAction. The call then goes on and can still decide below.
            if ((stateFrame % 2) == 1)
            {
                float groundHeight = Common.getGroundHeight((pos + (transform.forward * 1.5f)) + (Vector3.up * 2f));
                if (groundHeight < (pos.y - 2f))
                {
                    setState(AI_SOMERSAULT);
                }
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        // The basic attack here also waits until 60 frames after the target's
                        // hurtFrame, and uses a fixed roll under 50 instead of the item's
                        // percentage.
                        if (Common.FrameCount() > (targetObj.hurtFrame + 60) && (Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < 50))
                        {
                            snapAngle();
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack come a forward jump (under 4 in 3D, roll under
                        // 4), a somersault (under 6, roll under 6) and a creative attack (under 4,
                        // roll under 5). Each is tried only if the ones above it fail.
                        if ((Common.getDist3(pos, targetObj.pos) < 4f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMPFORWARD);
                            sendAction();
                            return;
                        }
                        if ((Common.getDist3(pos, targetObj.pos) < 6f) && (Common.Rnd(100, this) < 6))
                        {
                            setState(AI_SOMERSAULT);
                            sendAction();
                            return;
                        }
                        if ((Common.getDist3(pos, targetObj.pos) < 4f) && (Common.Rnd(100, this) < 5))
                        {
                            snapAngle();
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                    }
                }
            }
            // This return ends the vigilante's call, so no later block runs.
            return;
        }
        // The jumper plans and walks like the ordinary walker. The difference is that its pursuit
        // angle uses a 0.2 depth factor and its choices add jumps.
        if (state == AI_TRASHJUMPER)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if ((Mathf.Abs(targetObj.pos.y - pos.y) > item.aiRemoveRange.y) || (Mathf.Abs(targetObj.pos.x - pos.x) > item.aiRemoveRange.x))
            {
                MapManager.GetInstance().removeObject(this);
                return;
            }
            if (((stateFrame % 200) == 1) && (ownerID == Common.getMyPlayerID()))
            {
                sendAction();
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 0.8f;
                targetDist = 4 + Common.Rnd(3);
                if (isPlatformer)
                {
                    targetDist = 2 + Common.Rnd(2);
                }
                if ((MapManager.getClosestEnemy(targetObj) == this) && (Common.Rnd(100, this) < GameUI.aiPersuePercent))
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                }
                if (Common.Rnd(100, this) < GameUI.aiCirclePercent)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
                if ((targetObj.enemyRight == null) && (dirX == -1))
                {
                    targetObj.enemyRight = this;
                }
                else if ((targetObj.enemyLeft == null) && (dirX == 1))
                {
                    targetObj.enemyLeft = this;
                }
                else if (targetObj.enemyRight == null)
                {
                    targetObj.enemyRight = this;
                    dirX = -1;
                }
                else if (targetObj.enemyLeft == null)
                {
                    targetObj.enemyLeft = this;
                    dirX = 1;
                }
                if ((targetObj.enemyLeft == this) || (targetObj.enemyRight == this))
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                }
            }
            if (control.isGrounded)
            {
                vel.y = -0.1f;
            }
            if ((stateFrame % 20) == 1)
            {
                if ((targetObj.state == S_FALL) || (targetObj.state == S_FLY))
                {
                    targetDist = 8 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            snapAngle();
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack, the jumper tries a forward jump under 4 in 3D
                        // (roll under 3), a forward double jump under 6 (roll under 4) and a
                        // creative attack under 4 (roll under 3). Only the creative attack calls
                        // snapAngle.
                        if ((Common.getDist3(pos, targetObj.pos) < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIJUMPFORWARD);
                            sendAction();
                            return;
                        }
                        if ((Common.getDist3(pos, targetObj.pos) < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AI_DOUBLEJUMPFORWARD);
                            sendAction();
                            return;
                        }
                        if ((Common.getDist3(pos, targetObj.pos) < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            snapAngle();
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                    }
                }
            }
            // This return ends the jumper's call.
            return;
        }
        // The shooter walks like the ordinary walker but keeps a little farther back, and has a
        // ranged choice.
        if (state == AI_TRASHSHOOTER)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if ((Mathf.Abs(targetObj.pos.y - pos.y) > item.aiRemoveRange.y) || (Mathf.Abs(targetObj.pos.x - pos.x) > item.aiRemoveRange.x))
            {
                MapManager.GetInstance().removeObject(this);
                return;
            }
            if (((stateFrame % 200) == 1) && (ownerID == Common.getMyPlayerID()))
            {
                sendAction();
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 0.8f;
                // The shooter's standoff starts at 5 plus Rnd(3), one more than the ordinary
                // walker. Platformer maps still use 2 plus Rnd(2).
                targetDist = 5 + Common.Rnd(3);
                if (isPlatformer)
                {
                    targetDist = 2 + Common.Rnd(2);
                }
                if ((MapManager.getClosestEnemy(targetObj) == this) && (Common.Rnd(100, this) < GameUI.aiPersuePercent))
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                }
                if (Common.Rnd(100, this) < GameUI.aiCirclePercent)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
                if ((targetObj.enemyRight == null) && (dirX == -1))
                {
                    targetObj.enemyRight = this;
                }
                else if ((targetObj.enemyLeft == null) && (dirX == 1))
                {
                    targetObj.enemyLeft = this;
                }
                else if (targetObj.enemyRight == null)
                {
                    targetObj.enemyRight = this;
                    dirX = -1;
                }
                else if (targetObj.enemyLeft == null)
                {
                    targetObj.enemyLeft = this;
                    dirX = 1;
                }
                if ((targetObj.enemyLeft == this) || (targetObj.enemyRight == this))
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                }
            }
            if (control.isGrounded)
            {
                vel.y = -0.1f;
            }
            if ((stateFrame % 20) == 1)
            {
                if ((targetObj.state == S_FALL) || (targetObj.state == S_FLY))
                {
                    targetDist = 8 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            snapAngle();
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // fullDist is a full 3D distance, unlike the separate x and z range tests
                        // used for the basic attack.
                        float fullDist = Common.getDist3(pos, targetObj.pos);
                        // The ball attack needs 3 to 8 units in 3D and a roll under
                        // item.aiShootPercent. It comes after the basic attack and before the
                        // creative attack.
                        if ((fullDist > 3f) && (fullDist < 8f) && (Common.Rnd(100, this) < item.aiShootPercent))
                        {
                            snapAngle();
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((fullDist < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            snapAngle();
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                    }
                }
            }
            // This return ends the shooter's call.
            return;
        }
        // This is the first of the boss-style walkers. They plan like the carrier, dodge
        // projectiles, counter a waking target and pick from a longer list of moves. Unlike the
        // walkers above, they do not return at the end of their blocks.
        if (state == AIBVULCRUX)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
                // On entry, an invFrame more than 5 frames ahead is cut back to 5 frames. A
                // shorter one is left alone.
                if (invFrame > (Common.FrameCount() + 5))
                {
                    invFrame = Common.FrameCount() + 5;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            // Grounded bosses zero vel.y instead of pressing down with -0.1.
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            // The plan starts at full scaled speed with targetDist 4 plus Rnd(3), and resets the
            // walk animation speed to 0.8. A roll under 30 pursues at 1.2 times speed. A roll
            // under 10 circles at 1.5 times defaultWalkSpeed.
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 4 + Common.Rnd(3);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 30)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 10)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    // The fireball dodge needs the ball's x plus three times its x velocity within
                    // 4 of pos.x, y and z within 2, and a roll under 40. It jumps along dirX and
                    // dirZ at walk speed, with x also scaled by 1.2 and aiJumpSpeedRatio. These
                    // values are set after setState(AIJUMP), and that block does not assign x or z
                    // itself.
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 40)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    // Falling more than 6 units behind MapManager.targetCamPos.x toward -x starts
                    // a somersault.
                    if (pos.x < (MapManager.targetCamPos.x - 6f))
                    {
                        setState(AI_SOMERSAULT);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        // The wake counter fires within two frames after wakeFrame (wakeFrame + 2
                        // >= now), inside attack range in x and 2 in z, at item.aiWakePercent.
                        if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                        {
                            setState(item.aiCounterAttack);
                            sendAction();
                            return;
                        }
                        // None of the attack branches in this state call snapAngle, so the facing
                        // set above, toward the target, is what the attack starts with.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack the list runs in order. First a creative attack
                        // within 8 in x (roll under 8). Then a super within 7 in x and 1 in z
                        // (roll under 5), which also gives 30 frames of invFrame. Then a double
                        // jump beyond 6 (roll under 7), then a jump between 6 and 12 (roll under
                        // 9).
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 8f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (Mathf.Abs(targetObj.pos.x - pos.x) < 7f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 1f) && (Common.Rnd(100, this) < 5))
                        {
                            invFrame = Common.FrameCount() + 30;
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 6f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 4f) && (Common.Rnd(100, this) < 7))
                        {
                            // vel.x is set to 0.16 in dirX after the state change. The double jump
                            // block leaves vel.x alone for AIDOUBLEJUMP, so this speed carries the
                            // jump.
                            setState(AIDOUBLEJUMP);
                            vel.x = dirX * 0.16f;
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 6f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 12f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 5f) && (Common.Rnd(100, this) < 9))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.1f;
                            }
                            vel.x = (dirX * 0.13f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss has the same shape as the previous one. Its standoff is 4 plus Rnd(4), with
        // pursuit on a roll under 40 and circling under 15.
        if (state == AI_BROCK)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 4 + Common.Rnd(4);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.2f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            // As in the carrier, arriving within walkSpeed of targetPos on both axes resets a
            // boosted speed to the base scaled speed.
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 40)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    if (pos.x < (MapManager.targetCamPos.x - 6f))
                    {
                        setState(AI_SOMERSAULT);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        // The counter window here uses a fixed 2.5 in x rather than the item's
                        // attack range, and snaps the angle first.
                        if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                        {
                            snapAngle();
                            setState(item.aiCounterAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            snapAngle();
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // A creative attack within 8 in x and 2 in z rolls under 30, and is tried
                        // before the jump.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 8f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 30))
                        {
                            snapAngle();
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        // The long jump, between 6 and 12 in x, rolls under only 4. This state has
                        // no super branch.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 6f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 12f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.1f;
                            }
                            vel.x = (dirX * 0.13f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss adds a second, closer fireball dodge, an anti-air move and a ranged ball
        // attack.
        if (state == AI_BERFA)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                // The standoff is 3 plus Rnd(5). The pursuit angle uses the 0.3 depth factor.
                targetDist = 3 + Common.Rnd(5);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 40)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    // The second dodge is for a ball predicted within 3 in x. On a roll under 80
                    // it jumps straight up with vel.x 0. It only gets its chance when the first
                    // dodge's roll under 40 failed or the ball fell outside that test.
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 3f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 80)))
                    {
                        setState(AIJUMP);
                        vel.x = 0f;
                        sendAction();
                        return;
                    }
                    // Anti-air: the target is about 3 units above (within 2 of pos.y + 3), within
                    // 4 in x and 2 in depth. This check does not need depthGap below 2.
                    if ((Mathf.Abs(targetObj.pos.x - pos.x) < 4f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 25))
                    {
                        setState(item.aiAntiAir);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        // The counter after waking uses 2.5 in x and 2 in z, and calls snapAngle
                        // before changing state.
                        if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                        {
                            snapAngle();
                            setState(item.aiCounterAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack: a creative attack within 5 in x (roll under 12),
                        // a ball attack between 4 and 10 (roll under 45), a jump between 4 and 10
                        // (roll under 7), and a super within 5 in x and 1 in z (roll under 4), in
                        // that order.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 12))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 10f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 3f) && (Common.Rnd(100, this) < 45))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 10f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 5f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 1f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss replans more often and mixes in rolls and short hops.
        if (state == AI_MACABRE)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
                // On entry dirX starts from the sign of sin(angle), the x part of the current
                // heading.
                dirX = Mathf.Sin(angle) > 0 ? 1 : -1;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 5 + Common.Rnd(6);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 30)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            // targetPos is rebuilt every 10 frames instead of 20, and without the aiLockWalkFrame
            // check the other states use.
            if ((stateFrame % 10) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    // The fireball dodge here uses a roll under 50. The prediction is the same:
                    // the ball's x plus three times its x velocity, within 4.
                    if ((closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f))) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 50)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    // Anti-air here rolls under 20 and needs the target about 3 above the boss.
                    if ((Mathf.Abs(targetObj.pos.x - pos.x) < 4f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 20))
                    {
                        setState(item.aiAntiAir);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                        {
                            snapAngle();
                            setState(item.aiCounterAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack: a ball attack between 4 and 8 in x (roll under
                        // 7), a creative attack between 3 and 5 (roll under 5), and a hop between
                        // 3 and 6 (roll under 9). The hop is smaller than other states' jumps, at
                        // 0.05 in z and 0.09 in x.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 8f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 4f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 3f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 3f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 6f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 5f) && (Common.Rnd(100, this) < 9))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.05f;
                            }
                            vel.x = (dirX * 0.09f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        // A roll within 10 in x and 4 in z (roll under 13) and a rare super (roll
                        // under 4) come last.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 10f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 4f) && (Common.Rnd(100, this) < 13))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 1f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This state waits hidden. With no linked objects it moves straight to AI_EAGLE.
        if (state == AI_EAGLEWAIT)
        {
            // invFrame is held 10 frames ahead and the yaw fixed at 210 degrees while waiting.
            invFrame = Common.FrameCount() + 10;
            transform.eulerAngles = new Vector3(0f, 210f, 0f);
            if (objLink.Length <= 0)
            {
                setState(AI_EAGLE);
                return;
            }
            isIdle = true;
            // Every frame the first linked object is deactivated and every child MeshRenderer is
            // disabled. Nothing in this block leaves the state when objLink has entries.
            objLink[0].SetActive(false);
            MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
            int i = 0;
            while (i < meshRenderers.Length)
            {
                meshRenderers[i].enabled = false;
                i++;
            }
        }
        // This is a scripted entrance. The linked object reappears and is lowered with this object
        // riding along, then the object settles at its spawn point and starts fighting.
        if (state == AI_EAGLEINTRO)
        {
            invFrame = Common.FrameCount() + 10;
            transform.eulerAngles = new Vector3(0f, 210f, 0f);
            // This block reads objLink[0] without a length check, so it needs at least one linked
            // object that has a GameObj component.
            GameObj objHold = objLink[0].GetComponent<GameObj>();
            // At stateFrame 100 the linked object is moved to its spawn height, activated, and
            // this object's renderers are turned back on. The intro sound plays on the same frame.
            if (stateFrame == 100)
            {
                isIdle = false;
                objHold.pos.y = objHold.spawnPos.y;
                objHold.gameObject.SetActive(true);
                MeshRenderer[] renderHold = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < renderHold.Length)
                {
                    renderHold[i].enabled = true;
                    i++;
                }
            }
            if (stateFrame == 100)
            {
                Common.PlayForcedSound("chareagleintro");
            }
            // From frame 101 through 479 the linked object drops 0.025 per frame. That is 379
            // steps, about 9.48 units. This object's y and z are pinned to it.
            if ((stateFrame > 100) && (stateFrame < 480))
            {
                objHold.pos.y -= 0.025f;
                pos.y = objHold.pos.y;
                pos.z = objHold.pos.z;
            }
            // After frame 500 the object snaps to spawnPos, switches to platformer mode, registers
            // with GameUI as boss if isBoss is set, and enters defaultState.
            if (stateFrame > 500)
            {
                pos = spawnPos;
                isPlatformer = true;
                if (isBoss)
                {
                    GameUI.setBoss(this, nickName);
                }
                setState(defaultState);
            }
            // Both transforms are written from their pos fields every frame of the intro.
            transform.position = pos;
            objHold.transform.position = objHold.pos;
        }
        // This is the fighting state reached after the eagle wait or intro. It plans like the
        // other bosses, with anti-air, counter and ball attacks.
        if (state == AI_EAGLE)
        {
            if (stateFrame == 1)
            {
                // On entry the first linked object, if any, is placed 10 below its spawn height,
                // and the renderers come back on.
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int j = 0;
                while (j < meshRenderers.Length)
                {
                    meshRenderers[j].enabled = true;
                    j++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                // The standoff is 2 plus Rnd(7), so it can end up close in or far out.
                targetDist = 2 + Common.Rnd(7);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 30)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                // targetPos is rebuilt every 20 frames, without the aiLockWalkFrame check.
                targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    // The fireball dodge rolls under 50, with the same three-step x prediction as
                    // the other bosses.
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 50)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    // The wake counter here checks the target's height against pos.y + 1 and runs
                    // before the close-range gate, so it needs no depthGap test.
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs((targetObj.pos.y - (pos.y + 1f))) < 2f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air rolls under 25 and needs the target within 4 in x, 2 in z and about
                    // 3 above.
                    if ((Mathf.Abs(targetObj.pos.x - pos.x) < 4f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 25))
                    {
                        setState(item.aiAntiAir);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack: a creative attack within 6 (roll under 15), a
                        // ball attack between 4 and 11 in x (roll under 30), a roll within 10
                        // (roll under 15), a jump between 4 and 10 (roll under 8) and a super
                        // (roll under 4).
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 6f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 11f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 4f) && (Common.Rnd(100, this) < 30))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 10f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 4f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 10f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 5f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.1f;
                            }
                            vel.x = (dirX * 0.13f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 1f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This is the first of the states that measure range by ground-plane distance (groundDist)
        // and set defaultState to themselves.
        if (state == AI_MIDSHOOTER)
        {
            if (stateFrame == 1)
            {
                // defaultState is set to this state, so moves that return to defaultState come
                // back here rather than to an earlier default.
                defaultState = state;
                isBlockReady = true;
                grav.y = -0.01f;
                // All child MeshRenderers are enabled on entry, which undoes any hiding from the
                // wait states.
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 4 + Common.Rnd(4);
                // Pursuit and circling here use the GameUI-wide percentages rather than fixed
                // numbers. Pursuit walks at 1.5 times the scaled speed.
                if (Common.Rnd(100, this) < GameUI.aiPersuePercent)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < GameUI.aiCirclePercent)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    // groundDist is the x and z distance only. For example, a target 3 away in x
                    // and 4 in z gives 5, whatever the height difference.
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    // The fireball check looks at two predicted points. After 2 steps of the
                    // ball's velocity it must still be more than 2.5 away, and after 5 steps
                    // within 5. Its y must be within 2. For example, a ball 6 away closing at 0.5
                    // per step is 5 away after 2 steps and 3.5 after 5, so it passes.
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 40))))
                    {
                        // A roll under 60 jumps toward dirX and dirZ. Otherwise the item's
                        // anti-ball move is used.
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    // The counter fires only when stateFrame is 1. It needs groundDist under 2.3
                    // and the target's y within 2 of pos.y + 1, with a roll under 15.
                    if ((stateFrame == 1) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 15))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air needs groundDist under 4 and the target about 3 above. A roll under
                    // 70 uses the item's anti-air move, otherwise a plain jump.
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 15))
                    {
                        if (Common.Rnd(100, this) < 70)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    // depthGap (depth only) and heightGap (height) gate the close choices. The ranges
                    // inside use groundDist, the ground-plane distance.
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // attackState is set first, then replaced by S_LOWATTACK when the target
                        // is lower or on a roll under 40. sendAction goes out once, after the
                        // final choice.
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // A ball attack between 4 and 7 (roll under 8) and a creative attack under
                        // 4 (roll under 3) follow.
                        if ((groundDist > 4f) && (groundDist < 7f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This state switches back and forth with AI_RAVEN + 1. It is the closer, more aggressive
        // half, with grabs, air combos and rolls.
        if (state == AI_RAVEN)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                // The standoff is 1 plus Rnd(5), walked at 1.2 times the scaled speed. Pursuit
                // goes up to 1.5 times.
                targetDist = 1 + Common.Rnd(5);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    // A fireball within 1.5 in 3D makes it block at once. This branch sets
                    // shakeDelay to 0 and returns without sendAction, unlike the other choices.
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 1.5f))
                    {
                        setState(S_BLOCK);
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 60))))
                    {
                        // For an approaching ball: a roll under 60 jumps. Otherwise, an item with
                        // an air combo takes it on a roll under 60, and the creative attack covers
                        // the rest.
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else if (item.hasAirCombo && (Common.Rnd(100, this) < 60))
                        {
                            setState(AI_AIRCOMBO);
                        }
                        else
                        {
                            setState(item.aiCreativeAttack);
                        }
                        sendAction();
                        return;
                    }
                    if ((stateFrame == 1) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 30))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 30))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The grab needs a non-empty item.aiGrabAnim and groundDist under 2, with
                        // a roll under 30.
                        if ((item.aiGrabAnim != string.Empty) && (groundDist < 2f) && (Common.Rnd(100, this) < 30))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        // The super waits until FrameCount passes aiSuperFrame, and needs
                        // item.hasSuper and groundDist under 4.
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 4f) && (Common.Rnd(100, this) < 10)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        // The close attack rolls under 30 here. It goes low when the target is
                        // lower or on a roll under 50.
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < 30))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 50))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist > 4f) && (groundDist < 6f) && (Common.Rnd(100, this) < 20))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 12))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        // Air combos are tried twice, at 4 to 6 (roll under 15) and under 3 (roll
                        // under 10). Both need item.hasAirCombo.
                        if (item.hasAirCombo && (groundDist > 4f) && (groundDist < 6f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(AI_AIRCOMBO);
                            sendAction();
                            return;
                        }
                        if (item.hasAirCombo && (groundDist < 3f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(AI_AIRCOMBO);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 18))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 12))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        // On a roll under 8 the model is turned half a turn before the roll. The
                        // roll block then uses the existing vel.x, or dirX if that is 0.
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 8))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                        // A final roll under 10 switches to AI_RAVEN + 1 without sendAction. That
                        // block comes right after this one, so it is checked in the same call.
                        if (Common.Rnd(100, this) < 10)
                        {
                            setState(AI_RAVEN + 1);
                        }
                    }
                }
            }
        }
        // This is the farther half of the pair. It leans on ball attacks and switches back to
        // AI_RAVEN on a roll under 10.
        if (state == (AI_RAVEN + 1))
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                // The standoff uses the float form, 4 plus Rnd(3f).
                targetDist = 4f + Common.Rnd(3f);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 30)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 1.5f))
                    {
                        setState(S_BLOCK);
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 60))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else if (item.hasAirCombo && (Common.Rnd(100, this) < 60))
                        {
                            setState(AI_AIRCOMBO);
                        }
                        else
                        {
                            // The third dodge option here is a double jump instead of the creative
                            // attack.
                            setState(AIDOUBLEJUMP);
                        }
                        sendAction();
                        return;
                    }
                    // The counter on stateFrame 1 allows groundDist up to 2.5 and rolls under 60.
                    if ((stateFrame == 1) && (groundDist < 2.5f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 60))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air uses the full 3D distance under 4 rather than groundDist.
                    if ((Common.getDist3(targetObj.pos - pos) < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 25))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        if ((item.aiGrabAnim != string.Empty) && (groundDist < 2f) && (Common.Rnd(100, this) < 30))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 4f) && (Common.Rnd(100, this) < 10)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        // The close attack rolls under 20 and goes low only when the target is
                        // lower.
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < 20))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // A ball attack within 6 on a roll under 60 is the most frequent choice
                        // past the close attack.
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 60))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if (item.hasAirCombo && (groundDist > 4f) && (groundDist < 7f) && (Common.Rnd(100, this) < 35))
                        {
                            setState(AI_AIRCOMBO);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 12))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 8))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        // A roll under 10 switches back to AI_RAVEN. That block is earlier in the
                        // method, so it runs from the next call.
                        if (Common.Rnd(100, this) < 10)
                        {
                            setState(AI_RAVEN);
                        }
                    }
                }
            }
        }
        // This boss guards against projectiles, supers early and often, and favours jumps.
        if (state == AI_BEARWOLF)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 3 + Common.Rnd(4);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 30)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.3f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.3f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    // A fireball within 2 in 3D gets the item's anti-ball move on a roll under 50,
                    // otherwise a block. Like the raven's block, this returns without sendAction.
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 50)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 60))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if ((stateFrame == 1) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 25))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air here checks the target's y within 1.8 of pos.y + 2, so it fires
                    // when the target is somewhat lower than for the states that use pos.y + 3.
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 2f)) < 1.8f) && (Common.Rnd(100, this) < 30))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    // The super sits before the range gate. Once aiSuperFrame has passed it fires
                    // within groundDist 6 on a roll under 50, whatever the depth or height.
                    if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 6f) && (Common.Rnd(100, this) < 50)))
                    {
                        setState(S_SUPER);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The grab needs heightGap under 2, groundDist under 3 and a roll under
                        // item.aiGrabPercent.
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 3f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        // A ball attack between 2 and 4 (roll under 20) and a jump under 4 (roll
                        // under 25) come before the basic attack here, so they pre-empt it at
                        // close range.
                        if ((groundDist > 2f) && (groundDist < 4f) && (Common.Rnd(100, this) < 20))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 25))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // Later come a second ball attack between 2 and 7 (roll under 13), a
                        // creative attack under 6 (roll under 15), a forward jump under 5 (roll
                        // under 20) and a plain jump (roll under 4).
                        if ((groundDist > 2f) && (groundDist < 7f) && (Common.Rnd(100, this) < 13))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 20))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss dodges with short jumps, counters a waking target and has a backward jump.
        if (state == AI_LORD)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 3 + Common.Rnd(4);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 30))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            // An approaching ball gets a short jump on a roll under 60. That block
                            // replaces vel with its own forward speed, so the vel.x and vel.z set
                            // here are overwritten once it runs.
                            setState(AI_SHORTJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    // The wake counter fires within two frames after wakeFrame, within 2.5 in x
                    // and 2 in z, at item.aiWakePercent, with snapAngle first.
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        snapAngle();
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((stateFrame == 1) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 10))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 2f)) < 1.8f) && (Common.Rnd(100, this) < 15))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // Inside the gate the super comes first, between 2 and 5 (roll under 40).
                        // Then comes a grab within 2.5, then a forward jump (roll under 7).
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist > 2f) && (groundDist < 5f) && (Common.Rnd(100, this) < 40)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 5f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        // A standalone low attack within 7 (roll under 8) follows the creative
                        // attack.
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(S_LOWATTACK);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        // A backward jump: vel.x is -1 times dirX, which moves away from the
                        // target in x while z still moves toward it.
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * -1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 3))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This is a mid boss with the GameUI-wide pursuit and circling percentages and mostly low
        // move percentages.
        if (state == AI_MIDBOSS)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 3 + Common.Rnd(4);
                if (Common.Rnd(100, this) < GameUI.aiPersuePercent)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < GameUI.aiCirclePercent)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    // An approaching ball gets a short jump on a roll under 60, otherwise the
                    // anti-ball move. The outer roll is under 40.
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 40))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AI_SHORTJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if ((stateFrame == 1) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 15))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 2f)) < 1.8f) && (Common.Rnd(100, this) < 15))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // Inside the gate, a rare jump under 4 (roll under 3) is tried before the
                        // basic attack. Every later option rolls under 5 or less.
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist > 4f) && (groundDist < 6f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 2))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 2))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 2))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This is a mid boss that keeps close: its standoff is 2 plus Rnd(3).
        if (state == AI_MIDJUMPER)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 2 + Common.Rnd(3);
                if (Common.Rnd(100, this) < GameUI.aiPersuePercent)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < GameUI.aiCirclePercent)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 60))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AI_SHORTJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    // The counter on stateFrame 1 rolls under 18.
                    if ((stateFrame == 1) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 18))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 2f)) < 1.8f) && (Common.Rnd(100, this) < 15))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The list matches the mid boss above with slightly different rolls: a
                        // jump under 4 (under 3), the basic attack, a creative attack (under 4), a
                        // jump under 6 (under 4) and two rolls (under 3).
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 3))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss counters waking targets, supers in mid range and jumps often.
        if (state == AI_NAMELESS)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 3 + Common.Rnd(4);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 60))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AI_SHORTJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        snapAngle();
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air here rolls under 40 and goes to a plain jump on 40 percent of
                    // those.
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 2f)) < 1.8f) && (Common.Rnd(100, this) < 40))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The super comes first inside the gate, between 2 and 5 on a roll under
                        // 40, once aiSuperFrame has passed.
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist > 2f) && (groundDist < 5f) && (Common.Rnd(100, this) < 40)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        // A forward jump under 4 (roll under 20) is tried before the basic attack,
                        // and a second one under 7 (roll under 10) later. Both use 1.2 times walk
                        // speed.
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 20))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 12))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        // A plain jump (roll under 6) and two rolls, one of them turned half a
                        // turn first, close the list.
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 6))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss guards, supers from 3 to 6, and mixes ball attacks with short jumps.
        if (state == AI_SHMEENIS)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1f;
                targetDist = 3 + Common.Rnd(4);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 35))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AI_SHORTJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        snapAngle();
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air covers groundDist under 4.5 and sends only 30 percent of its hits
                    // to the anti-air move. The rest jump.
                    if ((groundDist < 4.5f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 2f)) < 1.8f) && (Common.Rnd(100, this) < 30))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The super needs groundDist between 3 and 6, a roll under 30, and
                        // aiSuperFrame passed.
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 30)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 13))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 23))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        // This short jump sets only vel.z, scaled by aiJumpSpeedRatio. The
                        // short-jump block then replaces vel with its own forward speed when it
                        // runs.
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(AI_SHORTJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed * GameUI.aiJumpSpeedRatio;
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                        // Two rolls close the list, the second turned half a turn first. Both roll
                        // under 3.
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 3))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // Boss whose super check runs before the close-range gate needs the height test. Only
        // depth (depthGap) is required for it.
        if (state == AI_HANGER)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            // The entry matches the other bosses. The walk animation follows movement since
            // oldPos.
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 4 + Common.Rnd(4);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 22))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    // The wake counter here uses groundDist under 2.3 and the target's y near
                    // pos.y + 1, instead of separate x and z limits.
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air rolls under 10 and picks the anti-air move 70 percent of the time.
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 10))
                    {
                        if (Common.Rnd(100, this) < 70)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    // The super needs only depthGap below 2 in depth, plus the aiSuperFrame wait,
                    // item.hasSuper, ground distance under 4 and a roll below 50. The target's
                    // height is not checked.
                    if (depthGap < 2f && (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 4f) && (Common.Rnd(100, this) < 50))))
                    {
                        setState(S_SUPER);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        // A backward jump under 4 (roll under 7) comes before the basic attack.
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * -1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // A ball attack between 2 and 7 (roll under 24), a creative attack (under
                        // 5), and jumps between 5 and 7 and between 3 and 6 finish the list.
                        if ((groundDist > 2f) && (groundDist < 7f) && (Common.Rnd(100, this) < 24))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist > 5f) && (groundDist < 7f) && (Common.Rnd(100, this) < 9))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss has the same layout as the previous one, with its super inside the height gate
        // and rolls added at the end.
        if (state == AI_JACOB)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 4 + Common.Rnd(4);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 22))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 10))
                    {
                        // Anti-air rolls under 10 but picks the anti-air move only 30 percent of
                        // the time, jumping otherwise.
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The super here sits inside the depth and height gate, within 4 on a roll
                        // under 50.
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 4f) && (Common.Rnd(100, this) < 50)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * -1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // A ball attack between 2 and 7 (roll under 14), a creative attack (under
                        // 7), two jumps and two rolls follow in order.
                        if ((groundDist > 2f) && (groundDist < 7f) && (Common.Rnd(100, this) < 14))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist > 5f) && (groundDist < 7f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            angle += Mathf.PI;
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss has the same layout, with a frequent standalone low attack.
        if (state == AI_MESSENGER)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 4 + Common.Rnd(4);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 22))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 15))
                    {
                        if (Common.Rnd(100, this) < 70)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The super within 5 rolls under 15.
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 5f) && (Common.Rnd(100, this) < 15)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * -1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist > 2f) && (groundDist < 7f) && (Common.Rnd(100, this) < 14))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        // A standalone low attack within 7 on a roll under 18 comes right after
                        // the ball attack.
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 18))
                        {
                            setState(S_LOWATTACK);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 6f) && (Common.Rnd(100, this) < 6))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist > 5f) && (groundDist < 7f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss is like the messenger. It has no linked-object handling on entry and slightly
        // different rolls.
        if (state == AI_ENVOY)
        {
            if (stateFrame == 1)
            {
                // defaultState is set to this state, and renderers are re-enabled on entry.
                defaultState = state;
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 4 + Common.Rnd(4);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 22))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 15))
                    {
                        if (Common.Rnd(100, this) < 70)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist < 5f) && (Common.Rnd(100, this) < 15)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * -1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // A ball attack (roll under 10), a low attack (under 10), a creative
                        // attack (under 4) and two jumps follow the basic attack.
                        if ((groundDist > 2f) && (groundDist < 7f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 7f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(S_LOWATTACK);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist > 5f) && (groundDist < 7f) && (Common.Rnd(100, this) < 6))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss supers in mid range, jumps in three directions and has an optional air combo.
        if (state == AI_CRUSHINATOR)
        {
            if (stateFrame == 1)
            {
                defaultState = state;
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                targetDist = 3 + Common.Rnd(4);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.5f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    float groundDist = Common.getDist(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                    float heightGap = Mathf.Abs(targetObj.pos.y - pos.y);
                    if (closestFireball && (Common.getDist3(closestFireball.pos - pos) < 2f))
                    {
                        if (Common.Rnd(100, this) < 30)
                        {
                            setState(item.aiAntiBall);
                        }
                        else
                        {
                            setState(S_BLOCK);
                        }
                        shakeDelay = 0;
                        return;
                    }
                    if (closestFireball && ((Common.getDist3((closestFireball.pos + (closestFireball.vel * 2f)) - pos) > 2.5f) && (Common.getDist3((closestFireball.pos + (closestFireball.vel * 5f)) - pos) < 5f) && ((Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Common.Rnd(100, this) < 30))))
                    {
                        if (Common.Rnd(100, this) < 60)
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        }
                        else
                        {
                            setState(item.aiAntiBall);
                        }
                        sendAction();
                        return;
                    }
                    if (((wakeFrame + 2) >= Common.FrameCount()) && (groundDist < 2.3f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    if ((groundDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 25))
                    {
                        if (Common.Rnd(100, this) < 70)
                        {
                            setState(item.aiAntiAir);
                        }
                        else
                        {
                            setState(AIJUMP);
                        }
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (heightGap < 2.5f))
                    {
                        // The super needs groundDist between 2 and 5 and a roll under 15.
                        if (Common.FrameCount() > aiSuperFrame && (item.hasSuper && (groundDist > 2f) && (groundDist < 5f) && (Common.Rnd(100, this) < 15)))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                        if ((heightGap < 2f) && (item.aiGrabAnim != string.Empty) && (groundDist < 2.5f) && (Common.Rnd(100, this) < item.aiGrabPercent))
                        {
                            setState(AI_GRAB);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        // The jump under 3 sets only vel.z, so plain AIJUMP keeps the current
                        // vel.x. The one under 4 after it jumps backward in x.
                        if ((groundDist < 3f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            sendAction();
                            return;
                        }
                        if ((groundDist < 4f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * -1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(attackState);
                            if ((targetObj.pos.y < pos.y) || (Common.Rnd(100, this) < 40))
                            {
                                setState(S_LOWATTACK);
                            }
                            sendAction();
                            return;
                        }
                        // An air combo between 4 and 7 needs item.hasAirCombo and a roll under 15.
                        // A ball attack between 3 and 7 (under 23) follows.
                        if (item.hasAirCombo && (groundDist > 4f) && (groundDist < 7f) && (Common.Rnd(100, this) < 15))
                        {
                            setState(AI_AIRCOMBO);
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 7f) && (Common.Rnd(100, this) < 23))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist < 5f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((groundDist > 5f) && (groundDist < 7f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * defaultWalkSpeed;
                            }
                            vel.x = (dirX * defaultWalkSpeed * 1f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((groundDist > 3f) && (groundDist < 6f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(AIJUMP);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss measures most ranges in full 3D distance and can be frozen by GameUI while in
        // its default state.
        if (state == AI_SPONGEBOB)
        {
            if (stateFrame == 1)
            {
                // On entry the first linked object, if any, is sent 10 below its spawn height, and
                // renderers are enabled. This state does not set defaultState.
                if (objLink.Length > 0)
                {
                    GameObj objHold = objLink[0].GetComponent<GameObj>();
                    objHold.pos.y = objHold.spawnPos.y - 10f;
                }
                isBlockReady = true;
                grav.y = -0.01f;
                MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
                int i = 0;
                while (i < meshRenderers.Length)
                {
                    meshRenderers[i].enabled = true;
                    i++;
                }
            }
            // While GameUI.freezeAIFrame is still ahead and this is the default state, the call
            // returns before any movement or decision. The state's first-frame setup above still
            // runs.
            if ((GameUI.freezeAIFrame > Common.FrameCount()) && (state == defaultState))
            {
                return;
            }
            // The walk animation uses movement times 8 rather than 15, so it plays slower for the
            // same speed.
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 8f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                // The standoff is 2 plus Rnd(7). Pursuit runs on a roll under 40 at 1.2 times
                // speed.
                targetDist = 2 + Common.Rnd(7);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    // fullDist here is the full 3D distance, so the height gap counts toward every
                    // range below.
                    float fullDist = Common.getDist3(targetObj.pos, pos);
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    // The fireball dodge rolls under 50 with the three-step x prediction.
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 50)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    // The counter needs fullDist under 2.5 and the target near pos.y + 1, on a
                    // roll under 20. It is not tied to wakeFrame or stateFrame.
                    if ((fullDist < 2.5f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 1f)) < 2f) && (Common.Rnd(100, this) < 20))
                    {
                        setState(item.aiCounterAttack);
                        sendAction();
                        return;
                    }
                    // Anti-air needs fullDist under 4 and the target about 3 above, with a roll
                    // under 18.
                    if ((fullDist < 4f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 18))
                    {
                        setState(item.aiAntiAir);
                        sendAction();
                        return;
                    }
                    // Only the height test gates these choices. There is no depth (depthGap)
                    // requirement in this state.
                    if (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f)
                    {
                        if ((fullDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        if ((fullDist < 6f) && (Common.Rnd(100, this) < 9))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        // A ball attack between 4 and 11 (roll under 18), a roll within 10 (under
                        // 10), a jump between 4 and 10 (under 8) and a super within 5 (under 3)
                        // follow the creative attack.
                        if ((fullDist > 4f) && (fullDist < 11f) && (Common.Rnd(100, this) < 18))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((fullDist < 10f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if ((fullDist > 4f) && (fullDist < 10f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.1f;
                            }
                            vel.x = (dirX * 0.13f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (fullDist < 5f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This boss is close to the previous one. It replans every 10 frames, and its counter sits
        // inside the height gate.
        if (state == AI_DONATELLO)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
                // On entry dirX starts from the sign of sin(angle).
                dirX = Mathf.Sin(angle) > 0 ? 1 : -1;
            }
            // The same GameUI freeze applies here while in the default state.
            if ((GameUI.freezeAIFrame > Common.FrameCount()) && (state == defaultState))
            {
                return;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 8f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                // The standoff is 4 plus Rnd(7).
                targetDist = 4 + Common.Rnd(7);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            // targetPos is rebuilt every 10 frames, with the aiLockWalkFrame check kept.
            if ((stateFrame % 10) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 3f)) - pos.x) < 4f) && (Mathf.Abs(closestFireball.pos.y - pos.y) < 2f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 50)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * defaultWalkSpeed;
                        }
                        vel.x = (dirX * defaultWalkSpeed * 1.2f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    // fullDist is the 3D distance, so range checks below include height.
                    float fullDist = Common.getDist3(targetObj.pos, pos);
                    // Anti-air uses separate limits of 4 in x and 2 in z, with the target about 3
                    // above, on a roll under 17.
                    if ((Mathf.Abs(targetObj.pos.x - pos.x) < 4f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 17))
                    {
                        setState(item.aiAntiAir);
                        sendAction();
                        return;
                    }
                    if (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f)
                    {
                        // Inside the height gate, the counter needs only fullDist under 2.5 and a
                        // roll under 20.
                        if ((fullDist < 2.5f) && (Common.Rnd(100, this) < 20))
                        {
                            setState(item.aiCounterAttack);
                            sendAction();
                            return;
                        }
                        if ((fullDist < item.aiAttackRange.x) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        // After the basic attack: a ball attack between 4 and 8 (roll under 8), a
                        // creative attack between 3 and 5 (under 5), a small hop between 3 and 6
                        // (under 8), a roll within 10 (under 10) and a super within 5 (under 4).
                        if ((fullDist > 4f) && (fullDist < 8f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        if ((fullDist > 3f) && (fullDist < 5f) && (Common.Rnd(100, this) < 5))
                        {
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        if ((fullDist > 3f) && (fullDist < 6f) && (Common.Rnd(100, this) < 8))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.05f;
                            }
                            vel.x = (dirX * 0.09f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if ((fullDist < 10f) && (Common.Rnd(100, this) < 10))
                        {
                            setState(AIROLL);
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (fullDist < 5f) && (Common.Rnd(100, this) < 4))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
        // This scripted intro registers the boss, turns the first linked object, walks the boss
        // out, and then hands over to defaultState.
        if (state == AI_SMITHINTRO)
        {
            if (stateFrame == 1)
            {
                // On its first frame the intro registers this object with GameUI as the boss,
                // under nickName.
                GameUI.setBoss(this, nickName);
            }
            // The linked object's yaw is read into the euler field, changed and written back.
            // Through stateFrame 64 it turns 2 degrees less each frame, 128 degrees in all when
            // counted from stateFrame 1.
            euler = objLink[0].transform.eulerAngles;
            if (stateFrame < 65)
            {
                euler.y -= 2f;
            }
            objLink[0].transform.eulerAngles = euler;
            // At frame 80 the boss faces 150 degrees, starts walking at half animation speed, and
            // gets a slow drift of -0.03 in z and -0.003 in x.
            if (stateFrame == 80)
            {
                transform.eulerAngles = new Vector3(0f, 150f, 0f);
                doAnim(walkAnim, 0.5f);
                vel.z = -0.03f;
                vel.x = -0.003f;
            }
            // After frame 200 the intro ends in defaultState.
            if (stateFrame > 200)
            {
                setState(defaultState);
            }
        }
        // This boss keeps a long standoff, favours ball attacks, and can roll away from the
        // target.
        if (state == AI_SMITH)
        {
            if (stateFrame == 1)
            {
                isBlockReady = true;
                grav.y = -0.01f;
            }
            doAnim(walkAnim, Common.getDist3(pos, oldPos) * 15f);
            if ((targetObj == null) || (targetObj.hp <= 0f))
            {
                doAIFollow();
                return;
            }
            if (control.isGrounded)
            {
                vel.y = 0f;
            }
            if (((stateFrame % 150) == 1) && targetObj)
            {
                dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                dirZ = (pos.z < targetObj.pos.z) ? 1 : -1;
                angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
                targetAngle = (angle - 1f) + Common.Rnd(2f, this);
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
                // The standoff is 7 plus Rnd(5), the farthest starting distance in this method.
                // Pursuit still closes to attack range on a roll under 40.
                targetDist = 7 + Common.Rnd(5);
                doAnim(walkAnim, 0.8f);
                if (Common.Rnd(100, this) < 40)
                {
                    targetAngle = Mathf.Atan2(dirX, dirZ * 0.3f);
                    targetDist = item.aiAttackRange.x - 0.5f;
                    walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio * 1.2f;
                }
                if (Common.Rnd(100, this) < 15)
                {
                    walkSpeed = defaultWalkSpeed * 1.5f;
                    targetAngle += 3f;
                }
            }
            if ((stateFrame % 20) == 1)
            {
                if (targetObj.state == S_FALL)
                {
                    targetDist = 5 + Common.Rnd(6);
                }
                angle = Common.turnTo(angle, targetAngle, 1f);
                if (Common.FrameCount() > aiLockWalkFrame)
                {
                    targetPos = targetObj.pos + new Vector3(Mathf.Sin(angle) * -targetDist, 0f, (Mathf.Cos(angle) * -targetDist) * 0.8f);
                }
            }
            if (doPlatformAI())
            {
                return;
            }
            if (isPlatformer)
            {
                targetPos.z = pos.z;
            }
            vel.x = vel.z = 0f;
            if ((pos.x + walkSpeed) < targetPos.x)
            {
                vel.x = walkSpeed;
            }
            if ((pos.x - walkSpeed) > targetPos.x)
            {
                vel.x = -walkSpeed;
            }
            if ((pos.z + walkSpeed) < targetPos.z)
            {
                vel.z = walkSpeed * 1.3f;
            }
            if ((pos.z - walkSpeed) > targetPos.z)
            {
                vel.z = -walkSpeed * 1.3f;
            }
            if ((Mathf.Abs(pos.x - targetPos.x) < walkSpeed) && (Mathf.Abs(pos.z - targetPos.z) < walkSpeed))
            {
                walkSpeed = defaultWalkSpeed * GameUI.aiWalkRatio;
            }
            angle = Mathf.Atan2(targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
            if (((stateFrame % thinkInterval) == 1) && control.isGrounded)
            {
                if ((ownerID == Common.getMyPlayerID()) || (targetID == Common.getMyPlayerID()))
                {
                    // dirX is refreshed toward the target just before deciding, so the jumps and
                    // the backward roll below use the current side.
                    dirX = (pos.x < targetObj.pos.x) ? 1 : -1;
                    GameObj closestFireball = MapManager.getClosestFireball(this);
                    // The fireball dodge looks six steps ahead in x, within 3, with a z gap under
                    // 2 and no height test, on a roll under 40.
                    if (closestFireball && ((Mathf.Abs((closestFireball.pos.x + (closestFireball.vel.x * 6f)) - pos.x) < 3f) && (Mathf.Abs(closestFireball.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 40)))
                    {
                        setState(AIJUMP);
                        if (!isPlatformer)
                        {
                            vel.z = dirZ * 0.1f;
                        }
                        vel.x = (dirX * 0.1f) * GameUI.aiJumpSpeedRatio;
                        sendAction();
                        return;
                    }
                    if ((Mathf.Abs(targetObj.pos.x - pos.x) < 4f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Mathf.Abs(targetObj.pos.y - (pos.y + 3f)) < 2f) && (Common.Rnd(100, this) < 15))
                    {
                        snapAngle();
                        setState(item.aiAntiAir);
                        sendAction();
                        return;
                    }
                    if (depthGap < 2f && (Mathf.Abs(targetObj.pos.y - pos.y) < 2.5f))
                    {
                        // The wake counter allows 2.8 in x.
                        if (((wakeFrame + 2) >= Common.FrameCount()) && (Mathf.Abs(targetObj.pos.x - pos.x) < 2.8f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < item.aiWakePercent))
                        {
                            snapAngle();
                            setState(item.aiCounterAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < item.aiAttackRange.x) && (Mathf.Abs(targetObj.pos.z - pos.z) < item.aiAttackRange.z) && (Common.Rnd(100, this) < item.aiAttackPercent))
                        {
                            snapAngle();
                            setState(item.aiAttack);
                            sendAction();
                            return;
                        }
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 6f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 2f) && (Common.Rnd(100, this) < 10))
                        {
                            snapAngle();
                            setState(item.aiCreativeAttack);
                            sendAction();
                            return;
                        }
                        // A ball attack between 4 and 12 in x and within 4 in z rolls under 50,
                        // right after the creative attack.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 12f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 4f) && (Common.Rnd(100, this) < 50))
                        {
                            snapAngle();
                            setState(item.aiBallAttack);
                            sendAction();
                            return;
                        }
                        // The backward roll sets vel to 0.2 away from the target in x and 0.06 in
                        // z. The model then faces along that velocity, so the roll block keeps
                        // this non-zero vel.x.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) < 8f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 8f) && (Common.Rnd(100, this) < 12))
                        {
                            setState(AIROLL);
                            vel.x = dirX * -0.2f;
                            vel.z = dirZ * -0.06f;
                            angle = Mathf.Atan2(vel.x, vel.z);
                            transform.eulerAngles = new Vector3(0f, (angle * 180f) / Mathf.PI, 0f);
                            sendAction();
                            return;
                        }
                        // A jump between 4 and 10 (roll under 7) and a super within 5 in x and 1
                        // in z (under 3) close the list.
                        if ((Mathf.Abs(targetObj.pos.x - pos.x) > 4f) && (Mathf.Abs(targetObj.pos.x - pos.x) < 10f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 5f) && (Common.Rnd(100, this) < 7))
                        {
                            setState(AIJUMP);
                            if (!isPlatformer)
                            {
                                vel.z = dirZ * 0.1f;
                            }
                            vel.x = (dirX * 0.13f) * GameUI.aiJumpSpeedRatio;
                            sendAction();
                            return;
                        }
                        if (item.hasSuper && (Mathf.Abs(targetObj.pos.x - pos.x) < 5f) && (Mathf.Abs(targetObj.pos.z - pos.z) < 1f) && (Common.Rnd(100, this) < 3))
                        {
                            setState(S_SUPER);
                            sendAction();
                            return;
                        }
                    }
                }
            }
        }
    }
}
