using UnityEngine;

public partial class Player : Character
{
	/// <summary>
	/// Steps run in a fixed order. The early returns for delay, shake, idle AI and frozen humans
	/// skip everything below them, including the button counters.
	/// </summary>
	public void FixedUpdate ()
	{
		if (flashFrame > 0) {
			updateFlash ();
		}
		// Flash still runs during a delay, but nothing after it does.
		if (delayFrame > 0) {
			updateDelay ();
			return;
		}
		// --- dog howl
		if (Common.FrameCount () % (5 * 60) == 1 && name == "dog") {
            // Fires every 300 frames, on remainder 1.
            Common.PlayForcedSound ("dog1");
		}
		// --- joystick flip
		if (!isAI && canFlip) {
			if (GameUI.isTouchControl || GameUI.isControllerControl) {
				if (GameUI.touchID [0] > -1 || GameUI.isControllerControl) {
					// Joystick distance 10 is the dead zone. A positive sine of the angle means
					// right.
					if (GameUI.joyDist [controllerID] > 10) {
						if (dirX <= 0 && Mathf.Sin (GameUI.joyAngle [controllerID]) > 0) {
							dirX = 1;
							vel.x = dirX * 0.05f;
							velDamp.x = 0.9f;
							transform.eulerAngles = new Vector3 (0, 90, 0);
						}
						if (dirX >= 0 && Mathf.Sin (GameUI.joyAngle [controllerID]) < 0) {
							dirX = -1;
							vel.x = dirX * 0.05f;
							velDamp.x = 0.9f;
							transform.eulerAngles = new Vector3 (0, -90, 0);
						}
					}
				}
			}
		
			if (dirX >= 0) {
				if (Input.GetKey (keyLeft) || Input.GetKey (KeyCode.LeftArrow)) {
					dirX = -1;
					vel.x = dirX * 0.05f;
					velDamp.x = 0.9f;
					transform.eulerAngles = new Vector3 (0, -90, 0);
				}
			}
			if (dirX <= 0) {
				if (Input.GetKey (keyRight) || Input.GetKey (KeyCode.RightArrow)) {
					dirX = 1;
					vel.x = dirX * 0.05f;
					velDamp.x = 0.9f;
					transform.eulerAngles = new Vector3 (0, 90, 0);
				}
			}
		}		
		
		// --- invulnerability frame counter
		if (shakeFrame > 0) {
			// While shaking, invFrame counts up and stateFrame stands still.
			invFrame++;
			updateShake ();
			return;
		}
		
		stateFrame++;

		// An idle AI waits 60 frames before thinking.
		if (state == GameObj.AIIDLE && stateFrame > 60) {
			doAI ();
			return;
		}
		
		// Fills by 1/chargeSpeed each frame, so chargeSpeedX 240 means full after 240 frames.
		// Capped at 1.
		chargeRatioX += 1.0f / item.chargeSpeedX;
		if (chargeRatioX > 1) {
			chargeRatioX = 1;
		}
		chargeRatioY += 1.0f / item.chargeSpeedY;
		if (chargeRatioY > 1) {
			chargeRatioY = 1;
		}
		
		// --- someone killed your owner
		if (isAI && (Common.FrameCount () - spawnFrame) % 120 == 0) {
			// Every 120 frames since spawn, an AI whose owner is gone or unset is given the local
			// player's ID.
			GameObj owner = null;
			if (ownerID != null) {
				owner = (GameObj)MapManager.objectMap [ownerID];
			}
			if (!owner) {
				ownerID = Common.getMyPlayerID ();
			}
		}
		
		if (isSpawnTrail && stateFrame % 7 == 0) {
			spawnTrail ();
		}
		
		oldPos = pos;
		// Damping only applies on frames with some motion.
		if (vel.x != 0 || vel.y != 0 || vel.z != 0 || walkVel.x != 0 || walkVel.z != 0 || walkVel.y != 0) {
			// Without an enabled controller the transform moves directly. Camera-attached objects
			// also add scrollVel to ride with the camera.
			if (control == null) {
				transform.position += vel + walkVel;
                if (isAttachCamera)
                {
                    transform.position += MapManager.scrollVel;
                }
			} else if (control.enabled == false) {
				transform.position += vel + walkVel;
                if (isAttachCamera)
                {
                    transform.position += MapManager.scrollVel;
                }
			} else {
                if(isAttachCamera)
                    control.Move(vel + walkVel + MapManager.scrollVel);
                else
				    control.Move (vel + walkVel);
			}

			vel.x *= velDamp.x;
			vel.y *= velDamp.y;
			vel.z *= velDamp.z;
		}
		
		pos = transform.position;
		// Gravity added after the move takes effect next frame.
		vel += grav;
		
		if (areaAttack) {
			if (areaAttack.gameObject.activeSelf == true) {
				areaAttackFrame++;
				// areaAttackID advances once per activation, on its first active frame.
				if (areaAttackFrame == 1) {
					areaAttackID++;
				}
			} else {
				areaAttackFrame = 0;
			}
		}
		
		if (control && control.isGrounded) {
			groundHeight = pos.y;
		}

		float minMarginX = MyCamera.getInstance ().transform.position.x - 6.5f;
		float maxMarginX = MyCamera.getInstance ().transform.position.x + 6.5f;
		// With the camera at camOffset above a target at y 0, the band runs from -2 to 4.5. x
		// stays within 6.5 of the camera.
		float maxMarginY = MyCamera.getInstance ().transform.position.y - MapManager.camOffset.y + 4.5f;
		float minMarginY = MyCamera.getInstance ().transform.position.y - MapManager.camOffset.y - 2.0f;
	
		// AIs are held in view only once past their first spawn frames and not in 1v1, and only
		// while moving outward.
		if (isAI && Common.FrameCount() > spawnFrame + 1 && !GameUI.is1V1) {
			if (pos.x < minMarginX && vel.x < 0) {
				pos.x = minMarginX;
			}
			if (pos.x > maxMarginX && vel.x > 0) {
				pos.x = maxMarginX;
			}
			if (pos.y > maxMarginY && vel.y > 0) {
				pos.y = maxMarginY;
			}
			transform.position = pos;
		}
		
		if (isHuman) {
			// Frozen humans skip input and state handling.
			if (GameUI.freezePlayerFrame > Common.FrameCount ()) {
				return;
			}
			if (Common.FrameCount() > spawnFrame + 1) {
				if (pos.y > maxMarginY) {
					pos.y = maxMarginY;
				}
				// On map 1, a human in the default state who falls more than 1 below the band is
				// put back at the spawn bound.
				if (GameUI.mapID ==1 && pos.y < minMarginY - 1 && state == defaultState) {
                    pos = CameraBound.current.spawnBound.transform.position;
                }
				if (pos.x < minMarginX) {
					pos.x = minMarginX;
				}
				if (pos.x > maxMarginX) {
					pos.x = maxMarginX;
				}
				transform.position = pos;
			}
		}
		// Team 1 AIs left behind in an earlier camera bound are moved to the current spawn bound.
		if (teamID == 1 && isAI) {
			if (pos.x < minMarginX && camBound != CameraBound.current) {
				pos = CameraBound.current.spawnBound.transform.position;
				transform.position = pos;
			}
			if (pos.y < minMarginY && camBound != CameraBound.current) {
				pos = CameraBound.current.spawnBound.transform.position;
				transform.position = pos;
			}
		}
		
		if (!isOtherPlayer) {
			// --- Key Press filter
			if (Input.GetKey(keyBtnA) || (player == this && UICanvases.isPressA) || (GameUI.isControllerControl && GameUI.controllerPlayer[controllerID].GetButtonTimePressed("BtnA")!=0)) {
				// kPress counts frames held, so 1 means just pressed. Only A and B reset
				// mouseMoveFrame.
				GameUI.mouseMoveFrame = -6000;
				kPressA++;
			} else {
				kPressA = 0;
			}
			if (Input.GetKey(keyBtnB) || (player == this && UICanvases.isPressB) || (GameUI.isControllerControl && GameUI.controllerPlayer[controllerID].GetButtonTimePressed("BtnB")!=0)) {
				GameUI.mouseMoveFrame = -6000;
				kPressB++;
			} else {
				kPressB = 0;
			}
			if (Input.GetKey(keyBtnX) || (player == this && UICanvases.isPressX) || (GameUI.isControllerControl && GameUI.controllerPlayer[controllerID].GetButtonTimePressed("BtnX")!=0)) {
				kPressX++;
			} else {
				kPressX = 0;
			}
            if (Input.GetKey(keyBtnY) || (player == this && UICanvases.isPressY) || (GameUI.isControllerControl && GameUI.controllerPlayer[controllerID].GetButtonTimePressed("BtnY")!=0))
            {
                kPressY++;
            }
            else
            {
                kPressY = 0;
            }
			// Up and Down are read only for the local player.
			if (GetMyPlayer() == this) {
				if (Input.GetKey(keyBtnUp)) {
					kPressUp++;
				} else {
					kPressUp = 0;
				}
				if (Input.GetKey(keyBtnDown)) {
					kPressDown++;
				} else {
					kPressDown = 0;
				}
			}
			
			if (kPressA == 1) {
				kPressAFrame = Common.FrameCount();
			}
			if (kPressB == 1) {
				kPressBFrame = Common.FrameCount();
			}
			
		}
		
		bool doState;
		// In multiplayer only the local player runs the input-driven state changes below.
		if (GameUI.isMulti) {
			doState = (Player.player == this);
		} else {
			doState = isHuman;
		}
		if (doState) {		
			// --- reset enemy center pos memory
			if (Common.FrameCount () % 400 == 0) {
				// Each memory clears every 400 frames, the two 200 frames apart.
				enemyLeft = null;
			}
			if (Common.FrameCount () % 400 == 200) {
				enemyRight = null;
			}
			
			// --- state change from button input
			if (Common.FrameCount() > GameUI.blockAttackFrame && state != GameObj.ST_TANK && state != GameObj.ST_BIKE) {
				// These checks are not exclusive. Several can fire in one frame and the last
				// setState wins, so a combo or charge overrides a gesture.
				if (state == defaultState || state == GameObj.S_CRAWL || state == attackState || state == GameObj.S_LOWATTACK) {
					if (kPressY == 1) {
                        // Y gestures only while the super is uncharged or absent. A charged super
                        // takes Y instead.
                        if (chargeRatioY < 1 || !item.hasSuper)
                        {
                            if (item.hasGesture)
                            {
                                angle = transform.eulerAngles.y / 180 * Mathf.PI;
                                snapAngle();
                                setState(GameObj.S_GESTURE);
                                sendAction();
                            }
                        }
					}
					// Fires on any frame within 15 frames of a charge release while the state
					// allows it.
					if (GameUI.releaseChargeFrame [controllerID] + 15 > Common.FrameCount ()) {
						snapAngle ();
						setState (GameObj.S_CHARGE);
						sendAction ();
					}
					if (item != null) { 
						if (item.hasSuper && kPressY == 1 && chargeRatioY >= 1) {
							chargeRatioY = 0;
							snapAngle ();
							setState (GameObj.S_SUPER);
							sendAction ();
						}
                     }
					// X only needs to be held, not freshly pressed, once the charge is full.
					if (kPressX > 0 && chargeRatioX >= 1 && item.hasCombo) {
						chargeRatioX = 0;
						snapAngle ();
						setState (GameObj.S_COMBO);
						sendAction ();
					}
				}
			}
			
			if (state == GameObj.S_JUMP || state == GameObj.S_DOUBLEJUMP || state == GameObj.S_JUMPATTACK) {
				if (kPressY == 1) {
					if (item.hasAirSuper && chargeRatioY >= 1) {
						chargeRatioY = 0;
						snapAngle ();
						setState (GameObj.S_AIRSUPER);
						sendAction ();
					}
				}
				if (kPressX > 0 && chargeRatioX >= 1 && item.hasAirCombo) {
					// Being high enough or past 10 frames gives an air combo. Below 0.8 above the
					// last ground it becomes a ground combo. In between nothing fires and the
					// charge is kept.
					if (pos.y > prevGroundHeight + 1.5f || stateFrame > 10) {
						chargeRatioX = 0;
						snapAngle ();
						setState (GameObj.S_AIRCOMBO);
						sendAction ();
					} else if (prevGroundHeight + 0.8f > pos.y) {
						chargeRatioX = 0;
						snapAngle ();
						setState (GameObj.S_COMBO);
						grav.y = -0.02f;
						sendAction ();
					}
				}
			}
		}
		
		if (isAI && steer.x != 0) {
			// About an 8% chance each frame to re-aim at the target.
			if (targetObj && Common.Rnd (100, this) < 8) {
				angle = Mathf.Atan2 (targetObj.pos.x - pos.x, targetObj.pos.z - pos.z);
				transform.eulerAngles = new Vector3 (0, angle * 180 / Mathf.PI, 0);
				if (targetObj.pos.x > pos.x) {
					dirX = 1;
				} else {
					dirX = -1;
				}
			}
			// A yaw above 0 up to 180 faces right and above 180 faces left. Exactly 0 keeps dirX.
			if (transform.eulerAngles.y > 0) {
				dirX = 1;
			}
			if (transform.eulerAngles.y < 0 || transform.eulerAngles.y > 180) {
				dirX = -1;
			}
			vel.x = dirX * steer.x;
		}
		
		if (isAI == false) {
			if (objLadder) {
				if (state == defaultState || state == GameObj.S_JUMP || state == GameObj.S_DOUBLEJUMP) {
					if (Common.FrameCount () > blockLadderFrame) {
						bool doClimb = false;
						// Climbing needs the joystick past the dead zone, pointed up below the
						// ladder or down above it.
						if (GameUI.joyDist [controllerID] > 10) {
							if (pos.y < objLadder.transform.position.y && Mathf.Cos (GameUI.joyAngle [controllerID]) > 0.8f) {
								doClimb = true;
							}
							if (pos.y > objLadder.transform.position.y && Mathf.Cos (GameUI.joyAngle [controllerID]) < -0.8f) {
								doClimb = true;
							}
						}
						if (doClimb) {
							setState (GameObj.S_CLIMB);
						}
					}
				}
			}
		}
		
		if (Player.player == this) {
			// The cursor shows only while the pickup is not flying and is grounded or has no
			// controller. Otherwise it is destroyed.
			if (objPickup && state != GameObj.S_PICKUP && state != GameObj.S_CARRY) {
				if(objPickup.state == GameObj.S_FLY){
					Destroy (objPickupCursor);
				}
				else if (!objPickup.control || objPickup.control.isGrounded) {
					if (!objPickupCursor) {
						// Index 6 is the pickup cursor prefab.
						objPickupCursor = Instantiate (MapManager.GetInstance().spawnList[6], Vector3.zero, Quaternion.identity);
						objPickupCursor.transform.parent = MapManager.rootRoom.transform;
					}
					objPickupCursor.transform.position = objPickup.transform.position;
					// The cursor sits 0.1 above the bottom of the last solid BoxCollider.
					BoxCollider[] cols = objPickup.GetComponents<BoxCollider> ();
					for (int i=0; i<cols.Length; i++) {
						if (cols[i].isTrigger == false) {
							Vector3 temp = objPickupCursor.transform.position;
							temp.y = cols[i].bounds.min.y + 0.1f;
							objPickupCursor.transform.position = temp;
						}
					}
				} else {
					Destroy (objPickupCursor);
				}
			} else {
                Destroy (objPickupCursor);
			}
		}
		
        
		if (isHuman) {
			// Steer holds the top speed per axis. Steered axes are zeroed, then set from the
			// joystick if it is past the dead zone, so releasing it stops the character.
			if (steer.x != 0 || steer.z != 0) {
				if (steer.x != 0) {
					vel.x = 0;
				}
				if (steer.y != 0) {
					vel.y = 0;
				}
				if (steer.z != 0) {
					vel.z = 0;
				}
				if (GameUI.joyDist [controllerID] > 10) {
					if (steer.x != 0) {
						vel.x = Mathf.Sin (GameUI.joyAngle [controllerID]) * steer.x;
					}
					if (steer.y != 0) {
						vel.y = Mathf.Cos (GameUI.joyAngle [controllerID]) * steer.y;
					}
					// Platformers ignore the joystick on z.
					if (isPlatformer == false) {
						if (steer.z != 0) {
							vel.z = Mathf.Cos (GameUI.joyAngle [controllerID]) * steer.z;
						}
					}
				}
			
				if (steer.z != 0) {
					if (vel.z > 0) {
						dirZ = 1;
					}
					if (vel.z < 0) {
						dirZ = -1;
					}
				}
			
				if (steer.x != 0) {
					if (vel.x > 0) {
						dirX = 1;
					}
					if (vel.x < 0) {
						dirX = -1;
					}
				}
				
                // Turning waits for horizontal speed above 0.01, so a stopped character keeps its
                // facing.
                if (Common.getDist(vel.x,vel.z) > 0.01f && lockSteer == false)
                {
					snapAngle ();
				}
			}
		}
		
		if (stateFrame > 0) {
			
			// PLAYER and ENEMY Handling
			if (state >= GameObj.AIWALK && state < GameObj.AIWALK + 1000) {
				// AI states occupy the 1000 codes from AIWALK.
				doAI ();
				
			} else if (state == GameObj.S_STAND) {
				doStand ();
			
			} else if (state == GameObj.S_CRAWL) {
				doCrawl ();
			
			} else if (state == GameObj.S_CLIMB) {
				doClimb ();
			
			} else if (state == GameObj.S_WALKTO) {
				doWalk ();
			
			} else if (state == GameObj.S_CRAWLTO) {
				doCrawlTo ();
			
			} else if (state == GameObj.S_JUMP || state == GameObj.S_DROP || state == GameObj.S_DOUBLEJUMP || state == GameObj.S_FLYKICKFORWARD) {
				doJump ();

			} else if (state == GameObj.S_ATTACK) {
				doAttack ();
			} else if (state == GameObj.S_LOWATTACK) {
				doLowAttack ();
			
			} else if (state == GameObj.S_JUMPATTACK) {
				doJumpAttack ();
			
			} else if (state == GameObj.S_COMBO) {
				doCombo ();
			
			} else if (state == GameObj.S_AIRCOMBO) {
				doAirCombo ();
			} else if (state == GameObj.S_AIRSUPER) {
				doAirSuper ();
			} else if (state == GameObj.S_SUPER) {
				doSuper ();
			} else if (state == GameObj.S_CHARGE) {
				doCharge ();
			} else if (state == GameObj.S_GESTURE) {
				doGesture ();
			} else if (state == GameObj.S_AIRGESTURE) {
				doAirGesture ();
			} else if (state == GameObj.S_DIE) {
				doDie ();
			} else if (state == GameObj.S_HURT) {
				doHurt ();
			} else if (state == GameObj.S_FALL || state == GameObj.S_FLY) {
				doFall ();
			} else if (state == GameObj.S_GRABBED) {
				doGrabbed ();
			} else if (state == GameObj.S_GRAB) {
				doGrab ();
			} else if (state == GameObj.S_TRAIL) {
				doTrail ();
			} else if (state == GameObj.S_BLOCK) {
				doBlock ();
			} else if (state == GameObj.S_SPLAT) {
				doSplat ();
			} else if (state == GameObj.S_REBOUND) {
				doRebound ();
			
			} else if (state == GameObj.S_PICKUP) {
				doPickup ();
			} else if (state == GameObj.S_CARRY) {
				doCarry ();
			} else if (state == GameObj.S_CARRYTO) {
				doCarryTo ();
			} else if (state == GameObj.S_THROW) {
				doThrow ();
			} else if (state == GameObj.ST_SWORD) {
				doSword ();
			} else if (state == GameObj.ST_POLE) {
				doPole ();
			} else if (state == GameObj.ST_GUN) {
				doGun ();
			} else if (state == GameObj.ST_ROCKET) {
				doRocket ();
			} else if (state == GameObj.ST_DOG) {
				doDog ();
			} else if (state == GameObj.ST_DOGATTACK) {
				doDogAttack ();
			} else if (state == GameObj.ST_BIKE) {
				doBike ();
			} else if (state == GameObj.ST_TANK) {
				doTank ();			
			} else if (state >= GameObj.ST_SETWEAPON && state <= GameObj.ST_SETWEAPON + 20) {
				setWeapon (state - GameObj.ST_SETWEAPON);
			}
		}

		// Facing left (yaw 180 or more) makes x scale negative. The sign is flipped only when it
		// disagrees with the facing.
		if (isChar) {
			Vector3 size = transform.localScale;
			if (transform.eulerAngles.y >= 180 && size.x > 0) {
				size.x *= -1;
			} else if (transform.eulerAngles.y < 180 && size.x < 0) {
				size.x *= -1;
			}
			transform.localScale = size;
		}		
		
	}
	
}
