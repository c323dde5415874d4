/*
 * Runs ground, ceiling and race-progress logic for one player body on every physics step.
 * FixedUpdate probes the stage with raycasts to set isGrouded, isCeiled and overGroundObject. It
 * raises a respawn event when a locally controlled body falls far below the stage, caps falling
 * speed, and runs the current action. It also recomputes rank from the match's ordered players and
 * flags the finish once. Collision callbacks are forwarded to the current action, and Setup sizes
 * the capsule from the character's gameplay dimensions.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class PlayerPhysicsControl : iMono
{
    public bool isFinished;

    public PlayerControl playerControl;

    public GameObject positionTop;
    public GameObject positionRoot;

    public CapsuleCollider capsuleCollider;

    [HideInInspector]
    public StageColliderObject overGroundObject;

    [HideInInspector]
    public bool isGrouded;

    [HideInInspector]
    public bool isCeiled;

    [HideInInspector]
    public bool isDead;

    [HideInInspector]
    public float jumpStartY;

    public bool isOverGround
    {
        get
        {
            return overGroundObject != null;
        }
    }

    /// <summary>
    /// Height gained since jumpStartY; it is positive while above the jump start.
    /// </summary>
    public float jumpOffset
    {
        get
        {
            return this.playerControl.physicsControl.localY - this.jumpStartY;
        }
    }

    public void Setup(PlayerControl playerControl)
    {
        this.capsuleCollider.radius = playerControl.player.currentCharacter.gameplayColliderWidth / 2;
        this.capsuleCollider.height = playerControl.player.currentCharacter.gameplayColliderHeight;

        // Centering at half height puts the capsule's bottom at the object's origin, and
        // positionTop then marks its top.
        this.capsuleCollider.center = new Vector3(0, this.capsuleCollider.height / 2, 0);

        this.positionTop.transform.localPosition = new Vector3(0, this.capsuleCollider.height, 0);
    }

    public Transform nearestRespawnPoint
    {
        get
        {
            if (this.playerControl.playgroundControl == null)
                return null;

            if (this.playerControl.playgroundControl.respawnPoints == null)
                return null;

            if (this.playerControl.playgroundControl.respawnPoints.Count == 1)
            {
                return this.playerControl.playgroundControl.respawnPoints[0];
            }

            // Sorts the playground's shared list in place by horizontal distance from this body,
            // so its order changes for every caller; y and z are ignored.
            this.playerControl.playgroundControl.respawnPoints.Sort((x, y) =>
            {
                var sortierInputPointX = x.localPosition;
                float xMoveDistance = Mathf.Abs(sortierInputPointX.x - this.localX);
                return (xMoveDistance).CompareTo(Mathf.Abs(y.localPosition.x - this.localX));
            });

            return this.playerControl.playgroundControl.respawnPoints[0];
        }
    }
    
    void FixedUpdate()
    {
        if (this.playerControl == null || this.playerControl.player == null || this.playerControl.match.isDisconnected == true)
        {
            return;
        }

        // Starting 1 unit up and casting 1.5 down counts ground up to 0.5 below the root as
        // grounded; the ray is also shifted 0.05 toward +x.
        var origin = new Vector3(this.positionRoot.transform.position.x + 0.05f, this.positionRoot.transform.position.y + 1f, this.positionRoot.transform.position.z);

        this.isGrouded = Physics.Raycast(origin,
                                         Vector3.down, 
                                         1.5f,
                                         LayerMask.GetMask("StageGround", "StagePlatform", "StageObstructBlock"));

        this.isCeiled = Physics.CheckSphere(this.positionTop.transform.position, 0.2f, LayerMask.GetMask("StagePlatform"));

        // The 50-unit cast gathers every ground collider below. Only components typed GROUND are
        // kept, and each one stores its own hit for later use.
        var allRay = Physics.RaycastAll(origin, Vector3.down, 50, LayerMask.GetMask("StageGround"));

        var filterGround = new List<StageColliderObject>();

        if (allRay != null && allRay.Length > 0)
        {
            for (int i = 0 ; i < allRay.Length ; i++)
            {
                var colliderObject = allRay[i].collider.GetComponent<StageColliderObject>();
                if (colliderObject != null && colliderObject.colliderType == GameplayColliderType.GROUND)
                {
                    // Add RayHit Info to Component
                    colliderObject.storedRayHit = allRay[i];

                    filterGround.Add(colliderObject);
                }
            }
        }

        if (filterGround.Count > 0)
        {
            // Ascending y order makes overGroundObject the hit whose transform sits lowest, not
            // the one nearest the ray origin.
            filterGround.Sort((x, y) =>
            {
                return x.transform.position.y.CompareTo(y.transform.position.y);
            });

            this.overGroundObject = filterGround[0];
        }
        else
        {
            this.overGroundObject = null;
        }

        if (this.playerControl.player.isMe == true || this.playerControl.player.isAI == true)
        {
            // Only local and AI bodies raise the respawn event, and it is raised again on every
            // fixed step while the body stays more than 10 below deepPoint.
            if (this.playerControl.physicsControl.localY < Game.GetActivity().playgroundControl.stage.deepPoint - 10)
            {
                Data.Match.GetCurrentMatch().gamePlayHandler.RpcSimplePlayerEvent(this.playerControl.player, EventPackageType.RESPAWN);
            }
        }

        // VELOCITY
        var rigidbodyVelocity = this.GetComponent<Rigidbody>();
        // Clamping y to at least −20 caps falling speed and leaves upward speed untouched.
        rigidbodyVelocity.velocity = new Vector3(rigidbodyVelocity.velocity.x, Mathf.Max(rigidbodyVelocity.velocity.y, -20), rigidbodyVelocity.velocity.z);

        if (this.playerControl.currentAction != null)
        {
            this.playerControl.currentAction.OnUpdate(Time.deltaTime);
        }

        // RANK CHECKER
        this.rank = 0;

        playersFaster = new List<Data.Player>();
        playerFasterOne = null;

        // rank is the 1-based index in orderedPlayers, and the players before it are collected as
        // faster. At index 2, rank is 3, playersFaster holds indices 0 and 1, and playerFasterOne
        // is index 1. If the player is absent, rank stays 0 and every player lands in the list.
        for (int i = 0 ; i < Data.Match.GetCurrentMatch().orderedPlayers.Count ; i++ )
        {
            if (Data.Match.GetCurrentMatch().orderedPlayers[i].searchKey == this.playerControl.player.searchKey)
            {
                this.rank = i + 1;
            }

            if (this.rank <= 0 )
            {
                playersFaster.Add(Data.Match.GetCurrentMatch().orderedPlayers[i]);
                playerFasterOne = Data.Match.GetCurrentMatch().orderedPlayers[i];
            }
        }

        // isFinished makes this block run once. The local player reports its own finish, while an
        // AI finish is reported only by the master client.
        if (this.playerControl.player.currentTrackX > Game.GetActivity().playgroundControl.stage.trackTotalLength && this.isFinished == false)
        {
            this.isFinished = true;

            Data.Match.GetCurrentMatch().gameplayInterface.AddMiniMapEvent(this.playerControl.player, MiniMapEvent.END_GAME);

            if (this.playerControl.player.isMe == true)
            {
                Data.Match.GetCurrentMatch().gamePlayHandler.onShowFinish();
                Data.Match.GetCurrentMatch().gamePlayHandler.SendSyncPackage();
            }
            else if (this.playerControl.player.isAI == true && Data.Match.GetCurrentMatch().me.isMasterClient)
            {
                Data.Match.GetCurrentMatch().gamePlayHandler.SendAiFinish(this.playerControl.player);
            }
        }
    }

    public bool isRankFirst
    {
        get { return this.rank == 1; }
    }

    public bool isRankLast
    {
        // True only when rank equals 4; a rank of 0 from an absent player counts as neither first
        // nor last.
        get { return this.rank == 4; }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (this.playerControl.currentAction != null)
        {
            this.playerControl.currentAction.OnCollisionEnter(collision);
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (this.playerControl.currentAction != null)
        {
            this.playerControl.currentAction.OnCollisionStay(collision);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (this.playerControl.currentAction != null)
        {
            this.playerControl.currentAction.OnCollisionExit(collision);
        }
    }

    public int rank;

    public Data.Player playerFasterOne;

    public List<Data.Player> playersFaster = new List<Data.Player>();

    /// <summary>
    /// Disables collisions and zeroes constant force and velocity, stopping the body in place
    /// without removing it.
    /// </summary>
    public void Freeze()
    {
        this.capsuleCollider.enabled = false;
        this.GetComponent<ConstantForce>().force = new Vector3(0, 0, 0);
        this.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
    }
}
