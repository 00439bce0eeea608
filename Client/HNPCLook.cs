/*
 * Dresses a non-player character from a table row as a coroutine: it picks a male or female base
 * model by the parity of iType, loads and instantiates it, then loads each listed wear mesh and
 * texture and puts them into the model's ActorSkinCombiner slots. Each load is a yielded
 * AssetLoader request whose result is read from a ResultHolder once the yield resumes, so loads
 * run one after another. After the colours and body proportions are set, the model is parented
 * under the given transform and generated, and the shadow and game icon are told it is ready.
 */
using UnityEngine;
using System.Collections;

public class HNPCLook : MonoBehaviour 
{
    /// <summary>
    /// Cached on the first call that reaches the colour step and shared by every later call, since
    /// it is static.
    /// </summary>
    private static UserContainer ucon;

    /// <summary>
    /// Must be run as a coroutine. Even iType gives the female model and f_skin.dds, odd gives the
    /// male one, and the same test sets skinCombiner.female. parentTransform must be live at the
    /// start, because Instantiate reads its position before any check.
    /// </summary>
    public static IEnumerator WearItems(HNpcTableElement hnpc, Transform parentTransform)
    {
        string skin = "";
        Transform newModel;

        string filename;
        if (hnpc.iType % 2 == 0)
        {
            filename = "Actor/w.kfm";
            skin = "f_skin.dds";
        }
        else
        {
            filename = "Actor/m.kfm";
            skin = "m_skin.dds";
        }

        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(filename, typeof(Transform), holder);
        newModel = Object.Instantiate(holder.result as Transform, parentTransform.position, parentTransform.rotation) as Transform;

        ActorSkinCombiner skinCombiner = newModel.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

        if (hnpc.iType % 2 == 0)
            skinCombiner.female = true;
        else
            skinCombiner.female = false;


        skinCombiner.mMainTexture = UserContainer.GetMainSpec();
        skinCombiner.mSubTexture = UserContainer.GetSubSpec();

        // Six body slots are allocated fresh on each call; a slot left unfilled stays null.
        skinCombiner.clothes = new GameObject[6];
        skinCombiner.primaryTextures = new Texture[6];
        skinCombiner.secondaryTextures = new Texture[6];

        // The shared skin texture loaded here becomes the secondary texture of the shirt, pants
        // and shoes slots and the Subs texture of attachments.
        AssetLoader.ResultHolder holderTex = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad("texture/" + skin, typeof(Texture), holderTex);

        // A part is skipped when its mesh name is empty or the literal string "null"; the paired
        // texture name is not checked. Hair and face fill only primary textures, with no
        // secondary.
        if(hnpc.strHairMesh.Length > 0 && !hnpc.strHairMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderHairMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strHairMesh, typeof(GameObject), holderHairMesh);
            AssetLoader.ResultHolder holderHairTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strHairTexture, typeof(Texture), holderHairTexture);

            skinCombiner.clothes[0] = holderHairMesh.result as GameObject;
            skinCombiner.primaryTextures[0] = holderHairTexture.result as Texture;
        }

        if(hnpc.strFaceMesh.Length > 0 && !hnpc.strFaceMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderFaceMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strFaceMesh, typeof(GameObject), holderFaceMesh);
            AssetLoader.ResultHolder holderFaceTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strFaceTexture, typeof(Texture), holderFaceTexture);

            skinCombiner.clothes[1] = holderFaceMesh.result as GameObject;
            skinCombiner.primaryTextures[1] = holderFaceTexture.result as Texture;
        }

        if(hnpc.strShirtMesh.Length > 0 && !hnpc.strShirtMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderShirtMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strShirtMesh, typeof(GameObject), holderShirtMesh);
            AssetLoader.ResultHolder holderShirtTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strShirtTexture, typeof(Texture), holderShirtTexture);

            skinCombiner.clothes[2] = holderShirtMesh.result as GameObject;
            skinCombiner.primaryTextures[2] = holderShirtTexture.result as Texture;
            skinCombiner.secondaryTextures[2] = holderTex.result as Texture;
        }

        if(hnpc.strPantsMesh.Length > 0 && !hnpc.strPantsMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderPantsMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strPantsMesh, typeof(GameObject), holderPantsMesh);
            AssetLoader.ResultHolder holderPantsTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strPantsTexture, typeof(Texture), holderPantsTexture);

            skinCombiner.clothes[3] = holderPantsMesh.result as GameObject;
            skinCombiner.primaryTextures[3] = holderPantsTexture.result as Texture;
            skinCombiner.secondaryTextures[3] = holderTex.result as Texture;
        }

        if(hnpc.strShoesMesh.Length > 0 && !hnpc.strShoesMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderShoesMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strShoesMesh, typeof(GameObject), holderShoesMesh);
            AssetLoader.ResultHolder holderShoesTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strShoesTexture, typeof(Texture), holderShoesTexture);

            skinCombiner.clothes[4] = holderShoesMesh.result as GameObject;
            skinCombiner.primaryTextures[4] = holderShoesTexture.result as Texture;
            skinCombiner.secondaryTextures[4] = holderTex.result as Texture;
        }

        //hat : 0, glass : 1, back : 4

        if(hnpc.strHatMesh.Length > 0 && !hnpc.strHatMesh.Equals("null"))
        {
            // Attachments use AttachObject, Mains and Subs, which this method indexes without
            // allocating, so they must already exist on the component with at least five entries.
            AssetLoader.ResultHolder holderHatMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strHatMesh, typeof(GameObject), holderHatMesh);
            AssetLoader.ResultHolder holderHatTextureM = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strHatTextureM, typeof(Texture), holderHatTextureM);

            skinCombiner.AttachObject[0] = holderHatMesh.result as GameObject;
            skinCombiner.Mains[0] = holderHatTextureM.result as Texture;
            // Only the literal "null" clears the sub texture; any other value, even empty, gets
            // the shared skin texture rather than a texture named by strHatTextureS.
            if(!hnpc.strHatTextureS.Equals("null"))
                skinCombiner.Subs[0] = holderTex.result as Texture;
            else skinCombiner.Subs[0] = null;
        }

        if(hnpc.strGlassMesh.Length > 0 && !hnpc.strGlassMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderGlassMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strGlassMesh, typeof(GameObject), holderGlassMesh);
            AssetLoader.ResultHolder holderGlassTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strGlassTextureM, typeof(Texture), holderGlassTexture);

            skinCombiner.AttachObject[1] = holderGlassMesh.result as GameObject;
            skinCombiner.Mains[1] = holderGlassTexture.result as Texture;
            if(!hnpc.strGlassTextureS.Equals("null"))
                skinCombiner.Subs[1] = holderTex.result as Texture;
            else skinCombiner.Subs[1] = null;
        }

        if(hnpc.strBackMesh.Length > 0 && !hnpc.strBackMesh.Equals("null"))
        {
            AssetLoader.ResultHolder holderBackMesh = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("wear/" + hnpc.strBackMesh, typeof(GameObject), holderBackMesh);
            AssetLoader.ResultHolder holderBackTexture = new AssetLoader.ResultHolder();
            yield return AssetLoader.RequestLoad("texture/" + hnpc.strBackTextureM, typeof(Texture), holderBackTexture);

            skinCombiner.AttachObject[4] = holderBackMesh.result as GameObject;
            skinCombiner.Mains[4] = holderBackTexture.result as Texture;
            if(!hnpc.strBackTextureS.Equals("null"))
                skinCombiner.Subs[4] = holderTex.result as Texture;
            else skinCombiner.Subs[4] = null;
        }

        // Looked up only while the cache is empty, so the first character dressed pays the
        // FindObjectOfType cost.
        if (ucon == null)
            ucon = FindObjectOfType(typeof(UserContainer)) as UserContainer;
        
        // A negative index leaves the combiner's current colour; a non-negative one must lie
        // inside the palette array or indexing throws.
        if(hnpc.iSkinColor >= 0)
        {
            skinCombiner.skinColor = ucon.bsdManager.cSkinColor.skinColor[hnpc.iSkinColor];
        }

        if(hnpc.iHairColor >= 0)
            skinCombiner.hairColor = ucon.bsdManager.cHairColor.hairColor[hnpc.iHairColor];

        // Dividing by a float literal keeps the fraction: iHeight 2 gives 1 − 0.5 = 0.5, and
        // iHeight 0 gives 1.
        skinCombiner.height = 1f - (hnpc.iHeight / 4f);
        // iShape 1 gives 0.5 and iShape 0 gives 0.
        skinCombiner.shape = hnpc.iShape / 2f;

        // The parent may have been destroyed during the yields above, and Unity's null test is
        // then true; the new model is destroyed so it is not left orphaned in the scene.
        if (parentTransform == null)
        {
            Object.Destroy(newModel.gameObject);
            yield break;
        }

        // Set again because the parent may have moved while the assets loaded.
        newModel.position = parentTransform.position;
        newModel.rotation = parentTransform.rotation;
        newModel.parent = parentTransform;
        
        // SetModel is sent before Generate, so the receiver gets the model before its meshes are
        // combined. With default options, SendMessage logs an error if no component handles it.
        parentTransform.SendMessage("SetModel", newModel);
        skinCombiner.Generate();

        // The parent must have a child named shadow, or Find returns null and GetComponent throws.
        // A shadow object without an ActorShadowCaster is simply skipped.
        ActorShadowCaster actorShadow = parentTransform.Find("shadow").GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster;
        if(actorShadow)
        {
            actorShadow.RegisterModelReady();
        }

        // Sent last, so the icon is made from the fully generated model.
        parentTransform.SendMessage("MakeGameIcon");
    }
}
