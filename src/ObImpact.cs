using UnityEngine;

/// <summary>
/// Accumulates damage from hits and explosions, advances damage levels (texture, mesh or prefab
/// swap), plays sounds, and is destroyed, or explodes, at _MaxThresholdDamage.
/// </summary>
public class ObImpact : MonoBehaviour
{
	private float mCurrentDamage=0 ;
	
	public float pCurrentDamage
	{
		get { return mCurrentDamage; }
	}
	
    public int _DestroyScore = 500;
	public DamageReplaceType _DamageIndicateItem= DamageReplaceType.TEXTURE;
	public ObjectType _DestructableType;
	public GameObject _DestroyScorePrt;
	public float _MaxThresholdDamage ;
	public GameObject _DestroyParticles;
    public Vector3 _DestroyParticleOffset;
	public int _DestroyParticlePriority;	
	
	
	private int mDamageLevel = 0;
	public DamageIndicate[] _DamageLevels;
	
	
	//tnt
	//it is not necessary material should be attached to every children
	//it is better to attach material on parent level only so taht all children gets same material
	public string _MaterialName;

	/////////////////|enemy variables|/////////////////
	//any game object which is a beaver as we need an animator for the same
	public bool _IsEnemyObj ; 
	/////////////////////////////////////////////////

	private Material mMaterial ; 
	
	
	private Vector3 mSaveVelocity ;
	
	
	private bool mIsStable = false;
	
	private Quaternion mOrientationOnUnstable = Quaternion.identity;

	[System.NonSerialized]
	public Transform mObjTransform;
	private Rigidbody mObjRigidBody;

	
	//in case of TNT
	public bool _isExplosive = false ; 
	public float _ExplosionForce ; 
	public float _ExplosionRadius ;
	public GameObject _BlastParticles;
	public int _BlastParticlePriority;	
	
	private bool mIsTNTTriggered = false ; 
	//============================================

	private bool mIsDestroying = false ; 
	
	public float _DamageAmountAtCenter = 50.0f;
	public float _DamageAmtPercentageAtRadius = 10.0f ;

	private SkinnedMeshRenderer mEnemyRenderer;
	private MeshFilter mMeshFilter;
	
	[System.NonSerialized]
	public bool mIsEnemyCountSet=false;
	
	public bool pIsDestroying 
	{
		get { return mIsDestroying; }
	}
	
	public bool pIsTNTTriggered 
	{
		get { return mIsTNTTriggered; }
    }

    //====for oiled support
    private CraneArm mCraneArmReference;
    [System.NonSerialized]
    public float pImpactForce;
    private Vector3 mPointOfContact;
    //================================
    //flags to control check staregy for ReduceLife method
    private bool mIsStrengthStatusSet;
    private bool mIsDamageLevelIncreased;
	//============================================
	
	void Awake()
	{
		mObjTransform =	this.gameObject.transform;
		mObjRigidBody = (Rigidbody)this.gameObject.GetComponent(typeof(Rigidbody));

	}
	//============================================
	// Use this for initialization
	public virtual void Start ()
	{
		// Falls back to the parent's Rigidbody, so a parent is required. An unconstrained body is
		// then locked to the XY plane, turning only about Z.
		if(mObjRigidBody==null)
		{
			mObjRigidBody = (Rigidbody)this.gameObject.transform.parent.GetComponent(typeof(Rigidbody));
		}
		
		//if any contact, only y axis is constrainted after collider hit leveled with any surface	
		if(mObjRigidBody.constraints == RigidbodyConstraints.None)
			mObjRigidBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		
		//save material
		Renderer[]	aChildren = this.gameObject.GetComponentsInChildren<Renderer>();
		// Unity names instanced materials with a " (Instance)" suffix, so this matches the
		// instance that renderer.materials returns.
		string objMatName = _MaterialName + " (Instance)" ;
		
		foreach(Renderer child in aChildren)
		{
			for(int i = 0 ; i < child.materials.Length;i++)
			{
				if(child.materials[i].name == objMatName)
				{
					mMaterial = child.materials[i];
					break;
	        	}
			}
			
			// The first renderer holding the material wins.
			if(mMaterial)
				break;
		}
		
		
		//for damage indicator as Mesh
		if(_DamageIndicateItem == DamageReplaceType.MESH)
		{
			// Enemies swap meshes on a SkinnedMeshRenderer; other objects use a MeshFilter.
			if(_IsEnemyObj)
			{
				mEnemyRenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			}
			else
			{
				mMeshFilter = this.gameObject.GetComponentInChildren<MeshFilter>();
			}

		}
	}
	
	//============================================
	// Update is called once per frame
	void Update ()
	{
		if(mIsStable)
		{
			// A settled object becomes unstable again when pushed above the idle velocity.
			if(mObjRigidBody.velocity.magnitude > BeaversManager.pInstance._ObjectIdleVelocity)
			{
				//if force changes preseve the object by changing it to unstable
				mIsStable = false ;
			}
		}
		
		if(!mIsStable)
		{
			// Identity means not captured yet, so the orientation at the start of the unstable
			// phase is stored.
			if(mOrientationOnUnstable == Quaternion.identity)
			{
				 mOrientationOnUnstable = mObjTransform.rotation;
			}
	
			//	unstable/stable flag is based on velocity
			mIsStable = mObjRigidBody.velocity.magnitude < BeaversManager.pInstance._ObjectIdleVelocity ;
			
			//if the angle difference between saved and current angle in quaternions is more then threshold; we update the tilt sound effect
			if(Quaternion.Angle( mOrientationOnUnstable , mObjTransform.rotation ) > BeaversSoundManager.pInstance._TiltAngleThreshold)
			{
				//reset to currnet orientation 
				mOrientationOnUnstable = mObjTransform.rotation ;
				
				//get objects material sound type
				ObjectType matType = ObjectType.NONE ;
				
				// Wood-like types share the wood tilt sound and metal gets the metal one; other
				// types tilt silently.
				if(_DestructableType == ObjectType.WOOD || _DestructableType == ObjectType.TNT || _DestructableType == ObjectType.CARDBOARD || _DestructableType == ObjectType.WOODENLOG)
				{
					matType = ObjectType.WOOD ;			
				}
				else if(_DestructableType == ObjectType.METAL)
				{
					matType = ObjectType.METAL ;	
				}
				
				if(matType != ObjectType.NONE)
				{
					BeaversSoundManager.pInstance.PlayDestructableSnd(matType,DestructableState.Tilt);
				}
				
			}
			
			// Reset, so the next unstable phase captures a fresh orientation.
			if(mIsStable)
			{
				//reset to identity
				mOrientationOnUnstable = Quaternion.identity;
			}
			
		}
		
		
		//check structure stability
		if(BeaversManager.pInstance.pCheckStructureStatus)
		{
			// ANDed with every other object's result.
			BeaversManager.pInstance.pIsStructureStable = (BeaversManager.pInstance.pIsStructureStable) && mIsStable;
		}
		
		
	}
	
	
	public virtual void LateUpdate()
	{
		if(!mObjRigidBody.isKinematic && UiBeavers.pInstance.IsLevelEndScreenVisible())
		{
			mObjRigidBody.isKinematic=true;	
		}
	}
	
	//============================================
	public virtual void OnCollisionEnter( Collision collision )
	{
        // Hits before the first launch, such as settling at level start, and hits after
        // destruction has begun cause no damage.
        if(mIsDestroying || !BeaversManager.pInstance._IsFirstAmmoLaunched)
        {
            return;
        }

        pImpactForce = collision.impactForceSum.magnitude;
        // First contact point is where level score particles appear.
        mPointOfContact = collision.contacts[0].point;
		
		//if force is negative apply positive force
		if(pImpactForce > 0)
		{
	        ReduceLife(pImpactForce);
		}
		else
		{
			 ReduceLife(-pImpactForce); 
		}
		
		//if the colliding body is ball then call 
		BeaverAmmunition aScript = (BeaverAmmunition) collision.gameObject.GetComponent(typeof(BeaverAmmunition));
		if(aScript!=null)
		{
			// Tells the ammo whether the object survived the hit.
			aScript.SetAmmoHitStatus(!mIsDestroying);
		}
		
		//sound play on the basis of pImpactForce
		if(!mIsDestroying && pImpactForce > BeaversManager.pInstance._SoundTreshold)
		{
			// Sound plays only for surviving objects and only above the sound threshold.
			ObjectType objMatType = ObjectType.NONE ;
			DestructableState objectState = DestructableState.None;	
			
			if(_DestructableType == ObjectType.WOOD || _DestructableType == ObjectType.TNT || _DestructableType == ObjectType.WOODENLOG  || _DestructableType == ObjectType.CARDBOARD)
			{
				objMatType = ObjectType.WOOD ;			
			}
			else if(_DestructableType == ObjectType.METAL ||  _DestructableType ==ObjectType.CHAIN)
			{
				objMatType = ObjectType.METAL ;	
			}
			else if(_DestructableType == ObjectType.METAL_AND_GLASS)
			{
				objMatType = ObjectType.METAL_AND_GLASS;	
			}
			
			//according to the state we should be making sound effects
			if(objMatType == ObjectType.METAL || objMatType == ObjectType.METAL_AND_GLASS)
			{
				// Metal plays strength-reduce only when the last damage step advanced a level,
				// with both flags set, and clears them so later hits play the plain sound.
				if(mIsStrengthStatusSet && mIsDamageLevelIncreased)
                {
                    objectState = DestructableState.StrengthReduce;
                    SetStrengthStatus();
                }
			}
			else
			{
				// A non-metal object hitting metal plays the metal sound, using the other object's
				// flags or, if those are not set, a prediction of whether this impact passes its
				// next level.
				ObImpact aImpact =(ObImpact) collision.gameObject.GetComponent(typeof(ObImpact));
				
				ObjectType colDestructableType = ObjectType.NONE;
				
				if(aImpact!=null)
					colDestructableType=aImpact._DestructableType;
				
				//child has metal and  material
				if(colDestructableType == ObjectType.METAL || colDestructableType == ObjectType.METAL_AND_GLASS)
				{
					objMatType = colDestructableType;

					if(aImpact.mIsStrengthStatusSet)
					{
						if(aImpact.mIsDamageLevelIncreased)
						{
							objectState = DestructableState.StrengthReduce;
						}
					}
					else if(aImpact.IsStrengthReduce(pImpactForce))
					{
						objectState = DestructableState.StrengthReduce;
					}

				}
			}
			
			if(objMatType !=  ObjectType.NONE)
			{
				//if collision is with ground
				if(collision.gameObject.layer == BeaversManager.pInstance._FloorLayerNumber)
				{
					BeaversSoundManager.pInstance.PlayDestructableSnd(objMatType,DestructableState.HitGround);
				}
				else
				{
					BeaversSoundManager.pInstance.PlayDestructableSnd(objMatType,objectState);	
				}
			}
			
		}
	}
	//============================================
	
	//fn calls damge indiicator n destroy fn
	public void ReduceLife(float impactForce)
	{
		// Damage only accumulates and never goes down; nothing is added once destruction has
		// begun.
		if(mIsDestroying)
			return ;
			
		//reduce life every time you hit,in converse adds its own force to impact
		mCurrentDamage += impactForce ; 
		
		// E.g. threshold 100, damage 60, impact 50 gives 110 and destroys the object.
		bool isDestructionThresholdReached = ( mCurrentDamage >= _MaxThresholdDamage) ; 
		
		// it will be true if current damage has reduced and crossed the damage level on its children
		if(_DamageLevels.Length > 0 && IsDamageLevelIncreased() && !isDestructionThresholdReached)
		{
			//make changes accordingly to indicate damage level
			switch(_DamageIndicateItem)
			{
				// The level check runs before the threshold test, so level score and particles are
				// still given on the destroying hit; only the visual change is skipped.
				case  DamageReplaceType.TEXTURE:
					UpdateDamageTexture();
					break;
				
				case  DamageReplaceType.MESH:
					UpdateDamageMesh();
					break;
				
				case  DamageReplaceType.PREFAB:
					ReplaceDamagePrefab() ;
					break;
			}
			
			if(_IsEnemyObj && !isDestructionThresholdReached)
			{
				BeaversSoundManager.pInstance.PlayEnemyHitSnd();
			}
			
			if(mCraneArmReference != null)
			{
				mCraneArmReference.ReduceStrength();
			}
			
			// Sets the strength flags for the next collision sound.
			mIsStrengthStatusSet = mIsDamageLevelIncreased = true;
		}
		
		//destroy the object 
		if(isDestructionThresholdReached && !mIsTNTTriggered && !mIsDestroying)
		{
			// Runs at most once: mIsDestroying is set first thing in DestroyObj.
			DestroyObj() ;
		}
		
	}
	
	//============================================
	public void DestroyObj()
	{
		// Set first, because the explosion can reach this object's own collider and call
		// ReduceLife, which then returns early.
		mIsDestroying = true ;
		//instantiate coins particles
		if(_DestroyScore > 0)
		{
            // Score and coin particles only for a positive score.
            BeaversManager.pInstance.UpdateScore(_DestroyScore);
            BeaversManager.pInstance.InstantiateScoreParticles(_DestroyScorePrt, _DestroyScore, mObjTransform.position);
		}
		
		//destroy and instantiate normal ammo or tnt ammo
		if(_isExplosive)
		{
			mIsTNTTriggered = true ;
			// Explodes while the object still exists; Destroy is deferred to frame end, so the
			// particles, counts and sounds below still run.
			ExplodeObject () ;
		}
		
		//destroy object
		Destroy(this.gameObject);
			
		//instantiate normal box smash particles
		InstantiateParticles(_DestroyParticles, _DestroyParticleOffset);
		
		//enemy
		if(_IsEnemyObj)
		{
			BeaversManager.pInstance.DeductEnemyCount();

			//play enemy die sound
			BeaversSoundManager.pInstance.PlayEnemyDieSnd();
		}
		
		//destory sounds
		ObjectType objMatType=_DestructableType;
		
		// Cardboard and logs break with the wood sound; other types use their own.
		if(_DestructableType == ObjectType.CARDBOARD || _DestructableType == ObjectType.WOODENLOG)
		{
			objMatType=ObjectType.WOOD;
		}
		
		BeaversSoundManager.pInstance.PlayDestructableSnd(objMatType,DestructableState.Break);
		
		//achievements
		ABAchievementManager.pInstance.UpdateObjectDestroyAch(_DestructableType);
	}

	//============================================
	private void InstantiateParticles(GameObject particles, Vector3 offset)
	{
		if(particles != null)
		{
			// Always uses _DestroyParticlePriority, also for damage-level particles. Null prefabs
			// are skipped.
			PrParticleManager.pInstance.CreateParticle(particles,_DestroyParticlePriority,this.gameObject.transform.position + offset);
		}
	}
	//============================================
	private void UpdateDamageTexture()
	{
		//get current life material ref
		Texture tempMaterialTex = _DamageLevels[mDamageLevel - 1]._DamageTexture ;  
		
		// mDamageLevel - 1 is the level just reached; this runs only after a level advanced, so
		// the index is at least 0.
		if(tempMaterialTex != null && mMaterial!=null)
		{
			mMaterial.SetTexture("_MainTex",tempMaterialTex);
		}	
	}
	
	///////////////////////////////////|update damage mesh|////////////////////////////////////////////////////
	private void UpdateDamageMesh()
	{
		// A skinned enemy mesh takes precedence over a MeshFilter.
		if(mEnemyRenderer)
		{
			mEnemyRenderer.sharedMesh = _DamageLevels[mDamageLevel - 1]._DamageMesh;
		}
		else if(mMeshFilter)
		{
			mMeshFilter.sharedMesh = _DamageLevels[mDamageLevel - 1]._DamageMesh;
		}
	}
	

	private void SaveRigidBodyValues()
	{
		mSaveVelocity = mObjRigidBody.velocity ;
	}
	
	private void SetRigidBodyValues()
	{
		mObjRigidBody.velocity = mSaveVelocity ;
	}

	//calls only when child can have certain hit points to high damage
	public bool IsDamageLevelIncreased()
	{
		bool isDamageLevelIncreased = false ;
		int scoreToAdd =0;
		
		//not necessary to use indexing(eaier with while loop) but logic fails if suppose trip of 3
		//ie previous damage level crosses totally 2 in one go , then indexing is required to make it increment two times
		for(int i=mDamageLevel; i< _DamageLevels.Length; i++)
		{
			// Starts at the current level, so one hit can pass several levels and sum their
			// scores, e.g. thresholds 20, 40, 60 and damage 45 advance two levels. Thresholds must
			// ascend for mDamageLevel to match; an equal value does not pass.
			if(mCurrentDamage > _DamageLevels[i]._DamageThreshold)
			{
                scoreToAdd += _DamageLevels[i]._Score;
				//update current level
				mDamageLevel ++ ;
				//set damage to true to update damage
				isDamageLevelIncreased = true ;
			}
		}

        // Particles of the highest level reached appear at the object; score particles appear at
        // the contact point.
        if(isDamageLevelIncreased && scoreToAdd > 0)
        {
            //instantiate coins particles
			InstantiateParticles (_DamageLevels[mDamageLevel-1]._DamageParticles,Vector3.zero);

            BeaversManager.pInstance.UpdateScore(scoreToAdd);
            BeaversManager.pInstance.InstantiateScoreParticles(null, scoreToAdd, mPointOfContact);
		}

		return isDamageLevelIncreased ;
	}

	private void ExplodeObject()
	{
		 // Explosion is centred on this object; the radius damage is passed as a percentage.
		 ExplosionManager.pInstance.ExplodeObject(_ExplosionForce, mObjTransform.position,_ExplosionRadius,_DamageAmtPercentageAtRadius,_DamageAmountAtCenter);		
		 ShowExplosionEffect ();
	}

	private void ShowExplosionEffect()
	{	
		if(_BlastParticles!=null)
		{
			PrParticleManager.pInstance.CreateParticle(_BlastParticles,_BlastParticlePriority,this.transform.position);
		}
		
	}
	
	
	//fn only for cranearm reference
	public void ApplyArmReference(CraneArm armscript)
    {
    	mCraneArmReference = armscript;
    }

	//////////////////|reset prefab|///////////////////////////////////
	//destroy this prefab
	//instantiate _DamageLevels[mDamageLevel - 1]._DamageObject object
	//copy all values
	private void ReplaceDamagePrefab()
	{
		// Swaps in the damaged prefab, keeping position, rotation, parent, damage, level and level
		// list.
		GameObject prefab = _DamageLevels[mDamageLevel - 1]._DamageObject ;
		
		if(prefab != null)
		{
			//create new instance;
			GameObject replacer = (GameObject)Instantiate(prefab, mObjTransform.position, mObjTransform.rotation) ;
			replacer.transform.parent = mObjTransform.parent ;
			
			//copy values
			ObImpact replacerImpact = replacer.GetComponent<ObImpact>() ;
			if(replacerImpact != null)
			{
				replacerImpact.CopyValues(mCurrentDamage,mDamageLevel,_DamageLevels,_DamageIndicateItem);		
			}
			
			//destroy self or else game destroys the object when its destroyed
			Destroy(this.gameObject);
			
			// Blocks further damage and collision handling on this instance until the deferred
			// Destroy; ObDestroy also treats it as destroyed.
			mIsDestroying = true;
			
			if(replacerImpact != null && replacerImpact._IsEnemyObj)
			{
				// Carries the enemy-count flag over, so the replacement keeps this object's state.
				replacerImpact.mIsEnemyCountSet = mIsEnemyCountSet;
			}
		}
	}	

	public void CopyValues(float damage, int damageLevel, DamageIndicate[] damageLevels, DamageReplaceType replace)
	{
		mCurrentDamage = damage;
		mDamageLevel = damageLevel;
		_DamageLevels = damageLevels;
		_DamageIndicateItem = replace;
	}

	//process flags for strength reduce check
	//this block will be called multiple times 
	//so we need current and previous values
	public void SetStrengthStatus()
	{
      // Both flags always flip together, so they always hold the same value: set by ReduceLife
      // when a level rises, and flipped back here once a sound check has used them.
      mIsStrengthStatusSet = !mIsStrengthStatusSet ;
	  mIsDamageLevelIncreased = !mIsDamageLevelIncreased ;
   	}	
    //============================================
    //replica of current IsDamageLevelIncreased() fn
	public bool IsStrengthReduce(float impact)
	{
		// A level already advanced on the last hit counts once; clear it and report no reduction.
		if(mIsStrengthStatusSet)
		{
			//set it false
			SetStrengthStatus();
			return false;
		}
		
		//if destruction threshold
		if(mCurrentDamage + impact >= _MaxThresholdDamage || _DamageLevels.Length==0 || mDamageLevel==_DamageLevels.Length)
		{
			// No reduction if the hit would destroy the object, there are no levels, or all levels
			// have been passed.
			return false;	
		}

		// E.g. damage 30 plus impact 15 against a next threshold of 40 gives true.
		return mCurrentDamage + impact > _DamageLevels[mDamageLevel]._DamageThreshold;
	}

    void OnDestroy()
    {
    	//destroying material
		Renderer[]	aRenderChildren= this.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer child in aRenderChildren)
		{
			foreach(Material mat in child.materials)
			{
				Destroy(mat);
			}
		}
		
		if(mEnemyRenderer)
		{
			foreach(Material mat in mEnemyRenderer.materials)
			{
				Destroy(mat);
			}
		}
    }

}
