/*
 * Runs one persistent manager for short-lived 2D effects. Each Emit method builds one or more
 * Particle records, instantiates a prefab for each, and appends the records to m_lParticles. The
 * prefab goes under the Background object, the HUD for score text, or a parent the caller passes.
 * Update walks that list every frame: it counts down each record's hold delay before showing it,
 * then moves it by its velocity, acceleration and spin, and applies a per-type scale, fade or
 * easing curve keyed on its remaining life fraction. When a record's life runs out, its GameObject
 * is destroyed and the record leaves the list. Awake must run before any Emit call, because it
 * fills the Background and HUD references and the sprite tables that the emitters and the
 * simulator floor test read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Particles : MonoBehaviour {
	/// <summary>
	/// Global handle to the instance that woke first; any later instance destroys its own
	/// GameObject in Awake.
	/// </summary>
	public static Particles s_Instance=null;

	/// <summary>
	/// Registers the singleton, keeps the object across scene loads, empties the particle list and
	/// resolves the scene objects and sprites the emitters use. GameObject.Find looks up active
	/// objects by name and returns null when none matches, so Background and HUD must be present
	/// when this runs or these fields stay null.
	/// </summary>
	void Awake() {
		// We can only have one instance
		if (s_Instance==null) {
			// This is our first instance
			s_Instance = this;
		} else if (s_Instance!=this) {
			// We are a duplicate
			Destroy(transform.gameObject);
		}

		// Make sure we're not destroyed when the scene changes
		DontDestroyOnLoad(transform.gameObject);

		// Clear the list of particles
		m_lParticles.Clear();

		// Now find touch feedback parent and background
		m_Background=GameObject.Find("Background");
		m_HUD=GameObject.Find("HUD");

		// Load overlay star sprites
		m_aahHitStars=new Sprite[6][];
		// Row index is the style pack number from GameMaster.GetCurrentStylePack and the column is
		// one of three star variants. EmitHitStars indexes a row with that number directly, so the
		// style pack must be 0 to 5.
		for (int i=0; i<6; i++)
			m_aahHitStars[i]=new Sprite[3];

		// Style pack 1
		m_aahHitStars[0][0]=Resources.Load("Sprites/stylepack1/particle1b",typeof(Sprite)) as Sprite;
		m_aahHitStars[0][1]=Resources.Load("Sprites/stylepack1/particle2b",typeof(Sprite)) as Sprite;
		m_aahHitStars[0][2]=Resources.Load("Sprites/stylepack1/particle3b",typeof(Sprite)) as Sprite;

		// Style pack 2
		m_aahHitStars[1][0]=Resources.Load("Sprites/stylepack2/particle1a",typeof(Sprite)) as Sprite;
		m_aahHitStars[1][1]=Resources.Load("Sprites/stylepack2/particle2a",typeof(Sprite)) as Sprite;
		m_aahHitStars[1][2]=Resources.Load("Sprites/stylepack2/particle3a",typeof(Sprite)) as Sprite;

		// Style pack 3
		m_aahHitStars[2][0]=Resources.Load("Sprites/stylepack3/particle1c",typeof(Sprite)) as Sprite;
		m_aahHitStars[2][1]=Resources.Load("Sprites/stylepack3/particle2c",typeof(Sprite)) as Sprite;
		m_aahHitStars[2][2]=Resources.Load("Sprites/stylepack3/particle3c",typeof(Sprite)) as Sprite;

		// Style pack 4
		m_aahHitStars[3][0]=Resources.Load("Sprites/stylepack4/particle1d",typeof(Sprite)) as Sprite;
		m_aahHitStars[3][1]=Resources.Load("Sprites/stylepack4/particle2d",typeof(Sprite)) as Sprite;
		m_aahHitStars[3][2]=Resources.Load("Sprites/stylepack4/particle3d",typeof(Sprite)) as Sprite;

		// Style pack 5
		m_aahHitStars[4][0]=Resources.Load("Sprites/stylepack5/particle1e",typeof(Sprite)) as Sprite;
		m_aahHitStars[4][1]=Resources.Load("Sprites/stylepack5/particle2e",typeof(Sprite)) as Sprite;
		m_aahHitStars[4][2]=Resources.Load("Sprites/stylepack5/particle3e",typeof(Sprite)) as Sprite;

		// Style pack 6
		m_aahHitStars[5][0]=Resources.Load("Sprites/stylepack6/particle1f",typeof(Sprite)) as Sprite;
		m_aahHitStars[5][1]=Resources.Load("Sprites/stylepack6/particle2f",typeof(Sprite)) as Sprite;
		m_aahHitStars[5][2]=Resources.Load("Sprites/stylepack6/particle3f",typeof(Sprite)) as Sprite;

		// Load shield break sprites
		m_hShieldLeft=Resources.Load("Sprites/menu_ratingstar_piece1",typeof(Sprite)) as Sprite;
		m_hShieldRight=Resources.Load("Sprites/menu_ratingstar_piece2",typeof(Sprite)) as Sprite;
		m_hSimShieldLeft=Resources.Load("Sprites/lab/sim_ratingstar_effect_part1",typeof(Sprite)) as Sprite;
		m_hSimShieldRight=Resources.Load("Sprites/lab/sim_ratingstar_effect_part2",typeof(Sprite)) as Sprite;
		m_hSimStarExplode=Resources.Load("Sprites/lab/sim_ratingstar_effect_explode",typeof(Sprite)) as Sprite;
		m_hSimShield=Resources.Load("Sprites/lab/sim_ratingstar_effect",typeof(Sprite)) as Sprite;
		m_hSimStarBreakBG=Resources.Load("Sprites/lab/sim_ratingstar_backdrop",typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Counts every tracked particle, including ones still waiting out their hold delay and not yet
	/// visible.
	/// </summary>
	public int NumActiveParticles() {
		return(m_lParticles.Count);
	}

	void Update() {
		// Uses an indexed loop because expired entries are removed mid-walk; the i-- after
		// RemoveAt keeps the element that shifted into slot i from being skipped.
		for (int i=0; i<m_lParticles.Count; i++) {
			Particle particle=m_lParticles[i];

			// Check if it's time to display particle
			if (particle.holdTime>0.0f)
			{
				particle.holdTime-=Time.deltaTime;
				// When the hold ends this frame, the same frame also falls through to the
				// animation block below, since the next test reads the updated holdTime. Type 2 is
				// score text drawn by a UI Text; every other type uses a SpriteRenderer. Particles
				// spawned with holdTime 0 never pass through here, so they keep their prefab's
				// enabled state.
				if (particle.holdTime<=0.0f)
				{
					// Display particle
					if (particle.type!=2)
						particle.gameObject.GetComponent<SpriteRenderer>().enabled=true;
					else
						particle.gameObject.GetComponent<Text>().enabled=true;
				}
			}

			if (particle.holdTime<=0.0f)
			{
				if (particle.lifeTime>0.0f)
				{
					// Remaining life as a fraction, falling from 1 at spawn toward 0; e.g.
					// lifeTime 1.2 with 0.6 s left gives 0.5. Because lifeTime was just checked
					// above 0, time stays in (0,1].
					float time=particle.lifeTime*particle.invLifeTime;

					// Move particle
					Vector3 pos=particle.gameObject.transform.localPosition+particle.velocity*Time.deltaTime;
					// The new position uses the velocity from before this frame's acceleration is
					// added. Type cases below may overwrite pos, and it is only written back after
					// the switch. Transform.Rotate takes Euler degrees, so angularSpeed is degrees
					// per second.
					particle.gameObject.transform.Rotate(particle.angularSpeed*Time.deltaTime);
					particle.velocity+=particle.accelleration*Time.deltaTime;

					// Check for impact with floor in simulator mode
					if (particle.type==10 || particle.type==11 || particle.type==12 || particle.type==13)
					{
						// If it's time to break
						if (pos.y>=(GameMaster.s_Instance.GetViewHeight()>>1)+144-238-(m_hSimStarBreakBG.rect.height*0.5f))
						{
							// Clamp to collision
							pos.y=(GameMaster.s_Instance.GetViewHeight()>>1)+144-238-(m_hSimStarBreakBG.rect.height*0.5f);
							// Types 10 to 13 are the simulator rating pieces from EmitShieldBreak.
							// The floor is half the view height plus 144 minus 238 minus half the
							// backdrop height. E.g. view height 1136 and a 200-tall backdrop give
							// 568+144-238-100 = 374, and a piece moving past it is pinned there
							// with no vertical speed.
							particle.velocity.y=0.0f;

							// If it's nearly about to complete
							if (particle.lifeTime<=0.3f && particle.type!=13)
							{
								// In its last 0.3 s, each piece except the breaking star (type 13)
								// is launched back at four times the floor value per second, with
								// an equal opposing acceleration. With floor 374 that is velocity
								// -1496 and acceleration 1496, moving about 381 units back in 0.3
								// s, so the piece no longer meets the clamp.
								particle.velocity.y=-((GameMaster.s_Instance.GetViewHeight()>>1)+144-238-(m_hSimStarBreakBG.rect.height*0.5f))*4;
								particle.accelleration.y=-(particle.velocity.y);
							}
						}
					}

					// Apply stuff based on specific particle type
					switch (particle.type)
					{
					// Debris gets no extra shaping and just follows the velocity, acceleration and
					// spin set in EmitBagDebris.
					case(0):	// Debris

						break;

					case(1):	// Smoke
						// Scale is 0.75 at both ends and peaks at 1.5 at mid-life (time 0.5);
						// alpha equals time, fading from opaque to clear.
						float scale=0.75f+Mathf.Sin(time*Mathf.PI)*0.75f;
						particle.gameObject.transform.localScale=new Vector3(scale,scale);
						particle.gameObject.GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,time<=1.0f ? time : 1.0f);
						break;

					case(2):	// Score
						// Eases from the spawn point instead of integrating. At time 1 the cosine
						// is 0 (spawn point) and at time 0 it is 1, the full velocity offset, e.g.
						// 40 units along -y for scores. Here velocity acts as a displacement, not
						// a speed.
						pos=particle.pos+particle.velocity*Mathf.Cos((0.5f*Mathf.PI)*time);
						break;

					case(3):	// Bubble pop
						// Same easing as the score, with each bubble's velocity being its radial
						// offset; the colour stays green while alpha fades with time.
						pos=particle.pos+particle.velocity*Mathf.Cos((Mathf.PI*time)*0.5f);
						particle.gameObject.GetComponent<SpriteRenderer>().color=new Color(0.0f,1.0f,0.0f,time<=1.0f ? time : 1.0f);
						break;

					case(4):	// Passenger reward icon
						// Grows linearly from scale 1 at spawn to 2 at the end of its 0.125 s
						// life.
						float iconScale=2.0f-1.0f*time;
						particle.gameObject.transform.localScale=new Vector3(iconScale,iconScale);
						break;

					case(5):	// Passenger fail icon
						// The sine argument runs from 0 to 1.5π over the life. Scale starts at 1,
						// reaches 2 a third of the way through (time 2/3) and shrinks to 0 at the
						// end.
						float failScale=1.0f+(1.0f*Mathf.Sin((1.5f*Mathf.PI)*(1.0f-time)));
						particle.gameObject.transform.localScale=new Vector3(failScale,failScale);
						break;

					case(6):	// Shield
						float shieldScale=1.0f;
						// Scale stays 1 until the last quarter of life, then grows linearly to
						// 1.25; with the 0.5 s life, that is the final 0.125 s.
						if (time<=0.25f)
							shieldScale=0.25f-time+1.0f;
						particle.gameObject.transform.localScale=new Vector3(shieldScale,shieldScale);
						break;

					case(7):	// Shield piece
						// Only alpha changes; motion comes from the velocity and acceleration set
						// by the emitter.
						particle.gameObject.GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,time<=1.0f ? time : 1.0f);
						break;
					}

					// Update position
					particle.gameObject.transform.localPosition=pos;

					// Age particle
					particle.lifeTime-=Time.deltaTime;
				}
				else
				{
					// If it's the shield, make shield slam noise
					if (particle.type==6 || particle.type==13)
						GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_CRASHES_CLASS);

					// Delete particle
					Destroy(particle.gameObject);
					// Removal happens on the frame after lifeTime reaches zero or below, because
					// the test runs before the decrement. Types 6 and 13 play the crash sound just
					// before their object is destroyed.
					m_lParticles.RemoveAt(i);
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Spawns one random debris prefab with sideways speed up to 120 either way and y velocity -400
	/// against +800 acceleration. Its y motion therefore reverses after 0.5 s of its 1.2 s life.
	/// </summary>
	public void EmitBagDebris(Vector3 vPos) {
		Particle particle=new Particle();

		// Setup emitter variables
		particle.lifeTime=1.2f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		particle.velocity=new Vector3(Random.Range(-120.0f,120.0f),-400.0f);
		particle.accelleration=new Vector3(0.0f,800.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f,687.5494f);
		particle.type=0;
		particle.holdTime=0.0f;

		// Instantiate particle
		particle.gameObject=Instantiate(m_aBagDebris[Random.Range(0,m_aBagDebris.Length)],vPos+particle.velocity*Random.Range(0.0f,0.1f),Quaternion.identity);
		particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=560;

		// Set as child of background
		particle.gameObject.transform.parent=m_Background.transform;
		// Assigning transform.parent keeps the world transform, so Unity rewrites localScale to
		// offset the parent's scale; resetting it to 1 makes the sprite take the Background's
		// scale. The Instantiate position is replaced by the localPosition below, which draws its
		// own random offset along the velocity.
		Vector3 scale=particle.gameObject.transform.localScale;
		scale.x=1.0f;
		scale.y=1.0f;
		scale.z=1.0f;
		particle.gameObject.transform.localScale=scale;

		// Set position
		particle.gameObject.transform.localPosition=vPos+particle.velocity*Random.Range(0.0f,0.1f);

		// Add to list of partices
		m_lParticles.Add(particle);
	}

	/// <summary>
	/// Emits a burst of ten type 1 smoke puffs, each offset from vPos by up to a quarter second of
	/// its velocity either way. When pParent is given, the puffs attach there instead of the
	/// Background and vPos becomes local to that parent.
	/// </summary>
	public void EmitScannerSmoke(Vector3 vPos,Transform pParent=null) {
		for (int i=0; i<10; ++i) {
			Particle particle=new Particle();

			// Setup emitter variables
			particle.lifeTime=1.2f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			particle.accelleration=new Vector3(0.0f,0.0f);
			particle.velocity=new Vector3(Random.Range(-100.0f,100.0f),Random.Range(-60.0f,40.0f));
			particle.angularSpeed=new Vector3(0.0f,0.0f);
			particle.type=1;
			particle.holdTime=0.0f;

			// Instantiate particle
			particle.gameObject=Instantiate(m_ScannerSmoke,vPos+particle.velocity*Random.Range(-0.25f,0.25f),Quaternion.identity);
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1002;

			// Set as child of background
			particle.gameObject.transform.parent=(pParent!=null ? pParent : m_Background.transform);
			Vector3 scale=particle.gameObject.transform.localScale;
			scale.x=1.0f;
			scale.y=1.0f;
			scale.z=1.0f;
			particle.gameObject.transform.localScale=scale;

			// Set position
			particle.gameObject.transform.localPosition=vPos+particle.velocity*Random.Range(-0.25f,0.25f);

			// Add to list of partices
			m_lParticles.Add(particle);
		}
	}

	/// <summary>
	/// Ten stars reuse the type 1 smoke curve for scale and fade, but add spin and a mild +150 y
	/// acceleration. Each star's sprite is replaced with a random variant from the current style
	/// pack's row of m_aahHitStars.
	/// </summary>
	public void EmitHitStars(Vector3 vPos,Transform pParent=null) {
		for (int i=0; i<10; ++i) {
			Particle particle=new Particle();

			// Setup emitter variables
			particle.lifeTime=1.5f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			particle.velocity=new Vector3(Random.Range(-250.0f,250.0f),Random.Range(-250.0f,40.0f));
			particle.accelleration=new Vector3(0.0f,150.0f);
			particle.angularSpeed=new Vector3(0.0f,0.0f,572.9578f);
			particle.type=1;
			particle.holdTime=0.0f;

			// Instantiate particle
			particle.gameObject=Instantiate(m_aHitStars[Random.Range(0,m_aHitStars.Length)],vPos+particle.velocity*Random.Range(0.15f,0.25f),Quaternion.identity);
			particle.gameObject.GetComponent<SpriteRenderer>().sprite=m_aahHitStars[GameMaster.s_Instance.GetCurrentStylePack()][Random.Range(0,3)];
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=5750;

			// Set as child of background
			particle.gameObject.transform.parent=(pParent!=null ? pParent : m_Background.transform);
			// With lifeTime 1.5, sin(1.5π) is -1, so this starting scale is 0; the first Update
			// replaces it with the smoke curve's 0.75 at time 1.
			float scale=0.75f+Mathf.Sin(particle.lifeTime*Mathf.PI)*0.75f;
			particle.gameObject.transform.localScale=new Vector3(scale,scale);

			// Set position
			particle.gameObject.transform.localPosition=vPos+particle.velocity*Random.Range(0.15f,0.25f);

			// Add to list of partices
			m_lParticles.Add(particle);
		}
	}

	/// <summary>
	/// Combines three effects at vPos: a ring of twelve hidden bubbles, an icon chosen by type (0
	/// is the hold icon, anything else first class), and floating score text. The bubbles' 0.125 s
	/// hold equals the icon's life, so the ring appears as the icon finishes growing; the score
	/// shares that hold.
	/// </summary>
	public void EmitPassengerReward(Vector3 vPos,int type,string score) {
		// Emit little smoke bubbles
		Particle particle;
		Vector3 scale;
		for (int i=0; i<12; ++i) {
			particle=new Particle();

			// Setup emitter variables
			particle.lifeTime=0.5f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			particle.pos=vPos;
			// Angles step by a twelfth of a turn, so i=0 gives (0,40) and i=3 gives (40,0). Type 3
			// uses this as the final offset from pos rather than as a speed.
			particle.velocity=new Vector3(40.0f*Mathf.Sin((Mathf.PI*2.0f)*(i/12.0f)),40.0f*Mathf.Cos((Mathf.PI*2.0f)*(i/12.0f)));
			particle.accelleration=new Vector3(0.0f,0.0f);
			particle.angularSpeed=new Vector3(0.0f,0.0f);
			particle.type=3;
			particle.holdTime=0.125f;

			// Instantiate particle smoke
			particle.gameObject=Instantiate(m_BubblePop,vPos,Quaternion.identity);
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=750;
			particle.gameObject.GetComponent<SpriteRenderer>().color=new Color(0.0f,1.0f,0.0f,1.0f);
			particle.gameObject.GetComponent<SpriteRenderer>().enabled=false;

			// Set as child of background
			particle.gameObject.transform.parent=m_Background.transform;
			particle.gameObject.transform.localPosition=vPos;
			scale=particle.gameObject.transform.localScale;
			scale.x=scale.y=scale.z=1.0f;
			particle.gameObject.transform.localScale=scale;

			m_lParticles.Add(particle);
		}

		// Instantiate passenger reward icon
		particle=new Particle();
		particle.lifeTime=0.125f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		particle.pos=vPos;
		particle.velocity=new Vector3(0.0f,0.0f);
		particle.accelleration=new Vector3(0.0f,0.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f);
		particle.type=4;
		particle.holdTime=0.0f;

		particle.gameObject=Instantiate((type==0 ? m_HoldRewardIcon : m_FirstClassRewardIcon),vPos,Quaternion.identity);
		particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=750;

		// Set as child of background
		particle.gameObject.transform.parent=m_Background.transform;
		particle.gameObject.transform.localPosition=vPos;
		scale=particle.gameObject.transform.localScale;
		scale.x=scale.y=scale.z=1.0f;
		particle.gameObject.transform.localScale=scale;

		m_lParticles.Add(particle);

		// Instantiate score
		if (vPos.x<65)
			vPos.x=65;

		// vPos.x was raised to 65 if smaller, so the score never starts left of x 65 even when the
		// icon and bubbles do.
		particle=new Particle();
		particle.lifeTime=3.5f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		particle.pos=vPos;
		particle.velocity=new Vector3(0.0f,-40.0f);
		particle.accelleration=new Vector3(0.0f,0.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f);
		particle.type=2;
		particle.holdTime=0.125f;

		particle.gameObject=Instantiate(m_ScoreParticle,vPos,Quaternion.identity);
		particle.gameObject.GetComponent<Text>().text=score;
		particle.gameObject.GetComponent<Text>().enabled=false;

		// Set as child of HUD
		particle.gameObject.transform.SetParent(m_HUD.transform);
		particle.gameObject.transform.localPosition=vPos;
		// The score text goes under the HUD rather than the Background, with its y scale set to -1
		// to flip it vertically there. Update reveals it through its Text component once the hold
		// ends.
		scale=particle.gameObject.transform.localScale;
		scale.x=scale.z=1.0f;
		scale.y=-1.0f;
		particle.gameObject.transform.localScale=scale;

		m_lParticles.Add(particle);
	}

	/// <summary>
	/// Shows one fail icon for 0.25 s. SPB_HOLD and SPB_FIRST_CLASS get their own icons, and every
	/// other behaviour value gets the flight crew icon. No scale reset is needed because the type 5
	/// case sets scale every frame.
	/// </summary>
	public void EmitPassengerFail(Vector3 vPos,eSpecialPassengerBehaviour eType) {
		Particle particle=new Particle();

		// Setup particle
		particle.lifeTime=0.25f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		particle.pos=vPos;
		particle.velocity=new Vector3(0.0f,0.0f);
		particle.accelleration=new Vector3(0.0f,0.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f);
		particle.type=5;
		particle.holdTime=0.0f;

		// Instantiate particle
		particle.gameObject=Instantiate((eType==eSpecialPassengerBehaviour.SPB_HOLD ? m_HoldFailIcon : (eType==eSpecialPassengerBehaviour.SPB_FIRST_CLASS ? m_FirstClassFailIcon : m_FlightCrewFailIcon)),vPos,Quaternion.identity);
		particle.gameObject.transform.parent=m_Background.transform;
		particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=750;
		particle.gameObject.transform.localPosition=vPos;

		m_lParticles.Add(particle);
	}

	/// <summary>
	/// Breaks a rating shield in one of two ways, chosen by GameMaster's simulator flag. Both paths
	/// end by adding two hidden shield halves at vPos that appear when the first stage ends. In
	/// simulator mode vPos is recomputed, so the caller's value only matters outside it.
	/// </summary>
	public void EmitShieldBreak(Vector3 vPos) {
		Particle particle;
		Vector3 scale;
		int i,j;

		// If it's simulator mode
		if (GameMaster.s_Instance.GetSimulatorMode())
		{
			// Setup background emitter
			particle=new Particle();
			particle.lifeTime=2.5f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			// Simulator pieces start half a backdrop height above y 0 and move at four times the
			// drop target per second. E.g. view height 1136 and a 200-tall backdrop give target
			// 568+144-232-100 = 380 and speed 1520. The 474 units to Update's floor of 374 are
			// covered in about 0.31 s.
			particle.velocity=new Vector3(0.0f,(((GameMaster.s_Instance.GetViewHeight()>>1)+144-232)-(m_hSimStarBreakBG.rect.height*0.5f))*4);
			particle.pos=new Vector3((GameMaster.s_Instance.GetViewWidth()>>1),(-m_hSimStarBreakBG.rect.height*0.5f));
			particle.accelleration=new Vector3(0.0f,0.0f,0.0f);
			particle.angularSpeed=new Vector3(0.0f,0.0f,0.0f);
			particle.type=10;
			particle.holdTime=0.0f;

			// Instantiate particle
			particle.gameObject=Instantiate(m_Shield,particle.pos,Quaternion.identity);
			particle.gameObject.transform.parent=m_Background.transform;
			// Layer order in this effect: backdrop 1048, star explode 1049, shields 1050, falling
			// halves 1052.
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1048;
			particle.gameObject.transform.localPosition=particle.pos;
			scale=particle.gameObject.transform.localScale;
			scale.x=scale.y=scale.z=1.0f;
			particle.gameObject.transform.localScale=scale;
			particle.gameObject.GetComponent<SpriteRenderer>().sprite=m_hSimStarBreakBG;

			m_lParticles.Add(particle);

			// For each remaining rating
			for (i=0; i<GameMaster.s_Instance.GetRating(); i++)
			{
				// Setup emitter
				particle=new Particle();
				particle.lifeTime=2.5f;
				particle.invLifeTime=1.0f/particle.lifeTime;
				particle.velocity=new Vector3(0.0f,(((GameMaster.s_Instance.GetViewHeight()>>1)+144-232)-(m_hSimStarBreakBG.rect.height*0.5f))*4);
				// Remaining rating stars sit 82 units apart, starting 82 left of the view's
				// centre; e.g. view width 640 gives x 238, 320, 402 for i = 0, 1, 2. The first two
				// get types 11 and 12.
				particle.pos=new Vector3((GameMaster.s_Instance.GetViewWidth()>>1)-(82)+82*i,(-m_hSimStarBreakBG.rect.height*0.5f));
				particle.accelleration=new Vector3(0.0f,0.0f,0.0f);
				particle.angularSpeed=new Vector3(0.0f,0.0f,0.0f);
				particle.type=11+i;
				particle.holdTime=0.0f;

				// Instantiate particle
				particle.gameObject=Instantiate(m_Shield,particle.pos,Quaternion.identity);
				particle.gameObject.transform.parent=m_Background.transform;
				particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1050;
				particle.gameObject.transform.localPosition=particle.pos;
				scale=particle.gameObject.transform.localScale;
				scale.z=scale.y=scale.x=1.0f;
				particle.gameObject.transform.localScale=scale;
				particle.gameObject.GetComponent<SpriteRenderer>().sprite=m_hSimShield;

				m_lParticles.Add(particle);
			}

			// Setup breaking star particle
			vPos.y=(((GameMaster.s_Instance.GetViewHeight()>>1)+144-232)-(m_hSimStarBreakBG.rect.height*0.5f));
			// The breaking star takes the slot right after the remaining ones, index GetRating().
			// vPos is moved to that slot at the target height, which uses 232 where Update's floor
			// uses 238 (six units further along y), so the halves and explode spawn there.
			vPos.x=(GameMaster.s_Instance.GetViewWidth()>>1)-(82)+82*GameMaster.s_Instance.GetRating();
			particle=new Particle();
			// Its 0.3 s life matches the simulator hold on the halves, so they appear as it
			// vanishes with the crash sound. Unlike the other sim pieces, Update never launches it
			// back.
			particle.lifeTime=0.3f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			particle.velocity=new Vector3(0.0f,(((GameMaster.s_Instance.GetViewHeight()>>1)+144-232)-(m_hSimStarBreakBG.rect.height*0.5f))*4);
			particle.pos=new Vector3((GameMaster.s_Instance.GetViewWidth()>>1)-(82)+82*GameMaster.s_Instance.GetRating(),(-m_hSimStarBreakBG.rect.height*0.5f));
			particle.accelleration=new Vector3(0.0f,0.0f,0.0f);
			particle.angularSpeed=new Vector3(0.0f,0.0f,0.0f);
			particle.type=13;
			particle.holdTime=0.0f;

			// Instantiate particle
			particle.gameObject=Instantiate(m_Shield,particle.pos,Quaternion.identity);
			particle.gameObject.transform.parent=m_Background.transform;
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1050;
			particle.gameObject.transform.localPosition=particle.pos;
			scale=particle.gameObject.transform.localScale;
			scale.z=scale.y=scale.x=1.0f;
			particle.gameObject.transform.localScale=scale;
			particle.gameObject.GetComponent<SpriteRenderer>().sprite=m_hSimShield;

			m_lParticles.Add(particle);
		}
		else
		{
			// Instantiate particle shield
			particle=new Particle();
			// The shield lives 0.5 s with the type 6 swell and plays the crash sound on removal.
			// That life equals the hold on the smoke and halves, so they appear as it goes.
			particle.lifeTime=0.5f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			particle.pos=vPos;
			particle.velocity=new Vector3(0.0f,0.0f);
			particle.accelleration=new Vector3(0.0f,0.0f);
			particle.angularSpeed=new Vector3(0.0f,0.0f);
			particle.type=6;
			particle.holdTime=0.0f;

			// Instantiate particle
			particle.gameObject=Instantiate(m_Shield,vPos,Quaternion.identity);
			particle.gameObject.transform.parent=m_Background.transform;
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1050;
			particle.gameObject.transform.localPosition=vPos;
			scale=particle.gameObject.transform.localScale;
			scale.x=scale.y=scale.z=1.0f;
			particle.gameObject.transform.localScale=scale;

			m_lParticles.Add(particle);

			// Add some smoke
			for (j=0; j<4; j++)
			{
				// Emit smoke
				particle=new Particle();
				// Four type 7 puffs from the scanner smoke prefab stay hidden until the shield
				// ends, then drift at a constant random velocity while fading.
				particle.lifeTime=1.2f;
				particle.invLifeTime=1.0f/particle.lifeTime;
				particle.accelleration=new Vector3(0.0f,0.0f);
				particle.velocity=new Vector3(Random.Range(-200.0f,200.0f),Random.Range(80.0f,-120.0f));
				particle.angularSpeed=new Vector3(0.0f,0.0f);
				particle.type=7;
				particle.holdTime=0.5f;

				// Instantiate particle
				particle.gameObject=Instantiate(m_ScannerSmoke,vPos,Quaternion.identity);
				particle.gameObject.transform.parent=m_Background.transform;
				particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1050;
				particle.gameObject.transform.localPosition=vPos;
				particle.gameObject.GetComponent<SpriteRenderer>().enabled=false;

				// Reset scale
				scale=particle.gameObject.transform.localScale;
				scale.x=scale.y=scale.z=1.0f;
				particle.gameObject.transform.localScale=scale;

				m_lParticles.Add(particle);
			}
		}

		// Instantiate left side of shield
		particle=new Particle();
		particle.lifeTime=1.5f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		// Each half gets y velocity -400 against 2000 acceleration, so it reverses after 0.2 s,
		// plus ±200 sideways so the halves split apart. The left half turns +1 and the right -1
		// degree per second.
		particle.accelleration=new Vector3(0.0f,2000.0f);
		particle.velocity=new Vector3(-200.0f,-400.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f,1.0f);
		particle.type=7;
		// The hold matches the first-stage lifetime: 0.3 s for the sim breaking star and 0.5 s for
		// the regular shield.
		particle.holdTime=(GameMaster.s_Instance.GetSimulatorMode() ? 0.3f : 0.5f);

		particle.gameObject=Instantiate(m_ShieldPieceLeft,vPos,Quaternion.identity);
		particle.gameObject.transform.parent=m_Background.transform;
		particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1052;
		particle.gameObject.transform.localPosition=vPos;
		particle.gameObject.GetComponent<SpriteRenderer>().enabled=false;
		// The prefab's sprite is swapped for the sim or regular half to match the mode.
		particle.gameObject.GetComponent<SpriteRenderer>().sprite=(GameMaster.s_Instance.GetSimulatorMode() ? m_hSimShieldLeft : m_hShieldLeft);

		// Reset scale
		scale=particle.gameObject.transform.localScale;
		scale.x=scale.y=scale.z=1.0f;
		particle.gameObject.transform.localScale=scale;

		m_lParticles.Add(particle);

		// Instantiate right side of shield
		particle=new Particle();
		particle.lifeTime=1.5f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		particle.accelleration=new Vector3(0.0f,2000.0f);
		particle.velocity=new Vector3(200.0f,-400.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f,-1.0f);
		particle.type=7;
		particle.holdTime=(GameMaster.s_Instance.GetSimulatorMode() ? 0.3f: 0.5f);

		particle.gameObject=Instantiate(m_ShieldPieceRight,vPos,Quaternion.identity);
		particle.gameObject.transform.parent=m_Background.transform;
		particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1052;
		particle.gameObject.transform.localPosition=vPos;
		particle.gameObject.GetComponent<SpriteRenderer>().enabled=false;
		particle.gameObject.GetComponent<SpriteRenderer>().sprite=(GameMaster.s_Instance.GetSimulatorMode() ? m_hSimShieldRight : m_hShieldRight);

		// Reset scale
		scale=particle.gameObject.transform.localScale;
		scale.x=scale.y=scale.z=1.0f;
		particle.gameObject.transform.localScale=scale;

		m_lParticles.Add(particle);

		// If it's simulator mode
		if (GameMaster.s_Instance.GetSimulatorMode())
		{
			// Instantiate star explode
			particle=new Particle();
			// The star burst reuses the right-half prefab with its sprite swapped for
			// m_hSimStarExplode. As type 1 with zero velocity it stays in place, swelling to 1.5
			// and fading over 0.75 s after the same 0.3 s hold.
			particle.lifeTime=0.75f;
			particle.invLifeTime=1.0f/particle.lifeTime;
			particle.velocity=new Vector3(0.0f,0.0f,0.0f);
			particle.pos=vPos;
			particle.accelleration=new Vector3(0.0f,0.0f,0.0f);
			particle.angularSpeed=new Vector3(0.0f,0.0f,0.0f);
			particle.type=1;
			particle.holdTime=0.3f;

			particle.gameObject=Instantiate(m_ShieldPieceRight,vPos,Quaternion.identity);
			particle.gameObject.transform.parent=m_Background.transform;
			particle.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1049;
			particle.gameObject.transform.localPosition=vPos;
			particle.gameObject.GetComponent<SpriteRenderer>().enabled=false;
			particle.gameObject.GetComponent<SpriteRenderer>().sprite=m_hSimStarExplode;

			m_lParticles.Add(particle);
		}
	}

	/// <summary>
	/// Standalone version of the score text in EmitPassengerReward, without the x clamp: hidden for
	/// 0.125 s, then eased 40 units along -y over 3.5 s under the HUD.
	/// </summary>
	public void EmitScore(Vector3 vPos,string sScore) {
		Particle particle=new Particle();

		// Setup particle
		particle.lifeTime=3.5f;
		particle.invLifeTime=1.0f/particle.lifeTime;
		particle.pos=vPos;
		particle.velocity=new Vector3(0.0f,-40.0f);
		particle.accelleration=new Vector3(0.0f,0.0f);
		particle.angularSpeed=new Vector3(0.0f,0.0f);
		particle.type=2;
		particle.holdTime=0.125f;

		// Instantiate particle
		particle.gameObject=Instantiate(m_ScoreParticle,vPos,Quaternion.identity);
		particle.gameObject.GetComponent<Text>().text=sScore;
		particle.gameObject.GetComponent<Text>().enabled=false;
		particle.gameObject.transform.SetParent(m_HUD.transform);
		particle.gameObject.transform.localPosition=vPos;
		Vector3 scale=particle.gameObject.transform.localScale;
		scale.x=scale.z=1.0f;
		scale.y=-1.0f;
		particle.gameObject.transform.localScale=scale;

		m_lParticles.Add(particle);
	}

	/// <summary>
	/// Holds every live effect, including held ones; only Update removes entries, and only after
	/// destroying their GameObject.
	/// </summary>
	private List<Particle> m_lParticles=new List<Particle>();
	/// <summary>
	/// The public prefabs below are serialized and set in the Unity inspector. Each must carry the
	/// component Update touches for its type: a SpriteRenderer, or a Text for m_ScoreParticle.
	/// </summary>
	public GameObject m_ScannerSmoke;
	public GameObject[] m_aBagDebris;
	public GameObject[] m_aHitStars;
	public GameObject m_BubblePop;
	public GameObject m_HoldRewardIcon;
	public GameObject m_HoldFailIcon;
	public GameObject m_FirstClassRewardIcon;
	public GameObject m_FirstClassFailIcon;
	public GameObject m_FlightCrewFailIcon;
	public GameObject m_Shield;
	public GameObject m_ShieldPieceLeft;
	public GameObject m_ShieldPieceRight;
	public GameObject m_ScoreParticle;
	/// <summary>
	/// Indexed [style pack][variant], 6 by 3, and filled in Awake.
	/// </summary>
	public Sprite[][] m_aahHitStars;
	/// <summary>
	/// Found by name in Awake; the default parent for every sprite effect.
	/// </summary>
	private GameObject m_Background=null;
	/// <summary>
	/// Found by name in Awake; the parent for score text.
	/// </summary>
	private GameObject m_HUD=null;
	private Sprite m_hShieldLeft=null;
	private Sprite m_hShieldRight=null;
	private Sprite m_hSimShieldLeft=null;
	private Sprite m_hSimShieldRight=null;
	private Sprite m_hSimStarExplode=null;
	private Sprite m_hSimShield=null;
	/// <summary>
	/// Its rect height sets the simulator floor and drop speed as well as supplying the backdrop
	/// sprite.
	/// </summary>
	private Sprite m_hSimStarBreakBG=null;
}
