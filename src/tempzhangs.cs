/*
 * Lets the user fill near-white regions of this object's sprite texture with checkColor by
 * clicking. Either a timer scheduled in Start or the first click initializes the component: it
 * takes the sprite texture, builds a DigitMatrix of the same size and runs clearFlgs, which writes
 * a flag per pixel into dm.Data and normalizes the pixels. A click is converted to local UI
 * coordinates and offset into pixel coordinates. If it lands on a pixel flagged 1, it goes to
 * fillRegion, whose flood-fill callback paints cells holding -100. After clearFlgs, and after any
 * fill that painted pixels, updateUIMask saves the texture as a PNG with a .meta file and reloads
 * the image from it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class tempzhangs : MonoBehaviour
{
    /// <summary>
    /// Shared by getColor, setColor and clearFlgs and null until initialization; OnDisable clears
    /// it, so the next click rebuilds the flags from the sprite.
    /// </summary>
    private Texture2D clickTexture2D;

    private void OnDisable()
    {
        clickTexture2D = null;
    }

    /// <summary>
    /// Both accessors need clickTexture2D to be set; as usual in Unity, pixel (0, 0) is the
    /// texture's bottom-left corner.
    /// </summary>
    public Color getColor(int x, int y)
    {
        return clickTexture2D.GetPixel(x, y);
    }

    public void setColor(int x, int y, Color c)
    {
        clickTexture2D.SetPixel(x, y, c);
    }

    // Start is called before the first frame update
    void Start()
    {
        Quaternion qua = new Quaternion();
        RectTransform rf = this.gameObject.GetComponent<RectTransform>();
        // startPos and size are read once here; size later bounds the click-to-pixel conversion in
        // Update.
        rf.GetLocalPositionAndRotation(out startPos,out qua);
        size=rf.rect.size;

        nowOperPos=new Vector2(-1,-1);

        checkColor.a = 0.0f;
        // Setup is deferred through addTimer_Sec with interval 5 and one repetition; a click
        // before then runs the same steps in Update.
        utilsTools.addTimer_Sec(this.gameObject, "nextFps", (name) => {
            image0 = GetComponent<Image>();
            clickTexture2D = image0.sprite.texture;
            dm=new DigitMatrix(clickTexture2D.width, clickTexture2D.height);

            // Counts every call in nowOperSize. Past 2048 it records the coordinates in
            // lastOperX/lastOperY and returns true without painting; otherwise a cell holding -100
            // is painted with checkColor and counted.
            dm.back = (x, y, c) => {
                nowOperSize++;
                if (nowOperSize > 2048)
                {
                    lastOperX = x;
                    lastOperY = y;
                    return true;
                }
                if (c == -100)
                {
                    operColorSize++;
                    setColor(x, y, checkColor);
                }
                return false;
            };
            clearFlgs(0, 0, 0, 0, 0);
            return false;
        },5,1);
    }

    private Vector2 size = new Vector2();
    private Vector2 nowOperPos = new Vector2();
    
    /// <summary>
    /// Replaces the helper's contents with one white triangle over the three given points, with
    /// every UV at zero.
    /// </summary>
    void OnPopulateMesh(VertexHelper vh, Vector2 p1, Vector2 p2, Vector2 p3)
    {
        vh.Clear();
        vh.AddVert(p1, Color.white, Vector2.zero);
        vh.AddVert(p2, Color.white, Vector2.zero);
        vh.AddVert(p3, Color.white, Vector2.zero);
        vh.AddTriangle(0, 1, 2);
    }

    private Image image0 = null;
    
    public Color color = Color.magenta;
    //check需要修改的颜色
    public Color checkColor = new Color();
    //画圆的半径
    public int circleR = 25;


    /// <summary>
    /// True when the absolute difference is below wucha: 1.0 and 0.9 give true with 0.2 and false
    /// with 0.05.
    /// </summary>
    private bool floatEquals(float a, float b, double wucha)
    {
        if (a >= b)
        {
            return a - b < wucha;
        }

        return b - a < wucha;
    }

    /// <summary>
    /// operColorSize counts the pixels painted by one fill and decides in fillRegion whether the
    /// texture is saved; nowOperSize is the call counter checked by dm.back.
    /// </summary>
    int operColorSize = 0;
    int nowOperSize = 0;
    private DigitMatrix dm = null;
    
    /// <summary>
    /// Flags each pixel: -99 for fully transparent, 1 for near-white (red, green and blue above
    /// 0.95), -100 for any other opaque pixel.
    /// </summary>
    private void clearFlgs(int startx, int starty, int w, int h, short val)
    {
        
        print("开始尝试循环赋值");
        int nobai = 0;
        //遍历图片纹理赋值flg
        for (int x = 0; x < clickTexture2D.width; x++)
        {
            for (int y = 0; y < clickTexture2D.height; y++)
            {
                Color c = getColor(x, y);

                // Only an alpha of exactly 0 counts as transparent, and such pixels are not
                // rewritten; an alpha of 0.01 is treated as opaque.
                if (c.a == 0)
                {
                    dm.Data[x,y] = -99;
                }
                else
                {
                    // A near-white pixel is forced to pure white.
                    if (c.r > 0.95 && c.g > 0.95 && c.b > 0.95)
                    {
                        c.r = 1;
                        c.g = 1;
                        c.b = 1;
                        dm.Data[x,y] = 1;
                    }
                    else
                    {
                        dm.Data[x,y] = -100;
                    }

                    // Every non-transparent pixel is written back fully opaque, so after this pass
                    // alpha is 0 or 1. For example, (0.96, 0.97, 0.99, 0.5) gets flag 1 and
                    // becomes (1, 1, 1, 1), while (0.5, 0.9, 0.9, 0.3) keeps its color, gets flag
                    // -100 and alpha 1.
                    c.a = 1;
                    setColor(x, y, c);
                }
            }
        }


        print("结束循环赋值 nobai = " + nobai);
        // The normalized texture is saved and reloaded at once.
        updateUIMask();
    }

    private void clearAllData()
    {
    }

    Vector3 startPos = new Vector3();

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Same setup as the timer in Start, except the callback's limit is 4096. It runs
            // whenever no texture is cached, such as before the timer fires or after OnDisable.
            if (clickTexture2D == null)
            {
                image0 = GetComponent<Image>();
                clickTexture2D = image0.sprite.texture;
                dm=new DigitMatrix(clickTexture2D.width, clickTexture2D.height);

                dm.back = (x, y, c) => {
                    nowOperSize++;
                    if (nowOperSize > 4096)
                    {
                        lastOperX = x;
                        lastOperY = y;
                        return true;
                    }
                    if (c == -100)
                    {
                        operColorSize++;
                        setColor(x, y, checkColor);
                    }
                    return false;
                };
                clearFlgs(0, 0, 0, 0, 0);
            }


            Vector2 measPos = ScreenToUILocalPos(transform as RectTransform, Input.mousePosition);


            // A child named "Image" is moved to follow the cursor; Find returns null when there is
            // no such child.
            transform.Find("Image").localPosition=measPos;

            
            // Fixed offsets turn local coordinates into pixel indices: local (-250, -340) maps to
            // pixel (0, 0), and (10.4, -20.6) rounds to (260, 319).
            int x1 = Convert.ToInt32(measPos.x + 250);
            int y1 = Convert.ToInt32(measPos.y + 340);

            // Clicks outside the range leave the texture untouched; the bounds come from the
            // RectTransform size, not the texture's width and height.
            if (!(x1 >= 0 && y1 >= 0 && x1 < size.x && y1 < size.y))
                return;

            color = getColor(x1, y1);


            fillRegion(x1, y1);
        }
    }

    //最后一次操作的坐标
    int lastOperX = 0;
    int lastOperY = 0;

    void fillRegion(int x, int y)
    {
        // A fill starts only on a pixel flagged 1 by clearFlgs; clicks on pixels flagged -99 or
        // -100 do nothing.
        if (!(dm.Data[x,y] == 1))
            return;
        print("开始绘制圆形");
        operColorSize = 0;
        lastOperX = -1;
        // The callback paints and counts each cell it receives with value -100 and returns true
        // for every cell.
        dm.FloodFill8WithStack(x, y, -100, 1,
            (x1, y1, value) => {
                if (value == -100)
                {
                    operColorSize++;
                    setColor(x1, y1, checkColor);
                }

                return true;
            }
        );


        // With no painted pixels there is nothing to save, so the PNG round trip is skipped.
        if (operColorSize == 0)
            return;

        //适配 
        updateUIMask();
    }

    void updateUIMask()
    {
        print("替换纹理");
        // EncodeToPNG, like GetPixel and SetPixel, needs a readable texture.
        byte[] bytes = clickTexture2D.EncodeToPNG();
        // In the Editor, Application.dataPath is the Assets folder; the file name is fixed, so
        // each save overwrites the previous one.
        File.WriteAllBytes(Application.dataPath + "/Resources/rand__temp__text_localFile.png", bytes);
        //重新更新
        {
            // Fixed importer settings text, written as the PNG's .meta file and replacing any
            // existing one on every save.
            byte[] metabyte=System.Text.Encoding.UTF8.GetBytes("fileFormatVersion: 2\r\nguid: 54ac8b67ea1f6f14892bd14ea1caab62\r\nTextureImporter:\r\n  internalIDToNameTable: []\r\n  externalObjects: {}\r\n  serializedVersion: 12\r\n  mipmaps:\r\n    mipMapMode: 0\r\n    enableMipMap: 0\r\n    sRGBTexture: 1\r\n    linearTexture: 0\r\n    fadeOut: 0\r\n    borderMipMap: 0\r\n    mipMapsPreserveCoverage: 0\r\n    alphaTestReferenceValue: 0.5\r\n    mipMapFadeDistanceStart: 1\r\n    mipMapFadeDistanceEnd: 3\r\n  bumpmap:\r\n    convertToNormalMap: 0\r\n    externalNormalMap: 0\r\n    heightScale: 0.25\r\n    normalMapFilter: 0\r\n    flipGreenChannel: 0\r\n  isReadable: 0\r\n  streamingMipmaps: 0\r\n  streamingMipmapsPriority: 0\r\n  vTOnly: 0\r\n  ignoreMipmapLimit: 0\r\n  grayScaleToAlpha: 0\r\n  generateCubemap: 6\r\n  cubemapConvolution: 0\r\n  seamlessCubemap: 0\r\n  textureFormat: 1\r\n  maxTextureSize: 2048\r\n  textureSettings:\r\n    serializedVersion: 2\r\n    filterMode: 1\r\n    aniso: 1\r\n    mipBias: 0\r\n    wrapU: 1\r\n    wrapV: 1\r\n    wrapW: 1\r\n  nPOTScale: 0\r\n  lightmap: 0\r\n  compressionQuality: 50\r\n  spriteMode: 1\r\n  spriteExtrude: 1\r\n  spriteMeshType: 1\r\n  alignment: 0\r\n  spritePivot: {x: 0.5, y: 0.5}\r\n  spritePixelsToUnits: 1\r\n  spriteBorder: {x: 0, y: 0, z: 0, w: 0}\r\n  spriteGenerateFallbackPhysicsShape: 1\r\n  alphaUsage: 1\r\n  alphaIsTransparency: 1\r\n  spriteTessellationDetail: -1\r\n  textureType: 8\r\n  textureShape: 1\r\n  singleChannelComponent: 0\r\n  flipbookRows: 1\r\n  flipbookColumns: 1\r\n  maxTextureSizeSet: 0\r\n  compressionQualitySet: 0\r\n  textureFormatSet: 0\r\n  ignorePngGamma: 0\r\n  applyGammaDecoding: 0\r\n  swizzle: 50462976\r\n  cookieLightType: 0\r\n  platformSettings:\r\n  - serializedVersion: 3\r\n    buildTarget: DefaultTexturePlatform\r\n    maxTextureSize: 2048\r\n    resizeAlgorithm: 0\r\n    textureFormat: -1\r\n    textureCompression: 1\r\n    compressionQuality: 50\r\n    crunchedCompression: 0\r\n    allowsAlphaSplitting: 0\r\n    overridden: 0\r\n    ignorePlatformSupport: 0\r\n    androidETC2FallbackOverride: 0\r\n    forceMaximumCompressionQuality_BC6H_BC7: 0\r\n  - serializedVersion: 3\r\n    buildTarget: Standalone\r\n    maxTextureSize: 2048\r\n    resizeAlgorithm: 0\r\n    textureFormat: -1\r\n    textureCompression: 1\r\n    compressionQuality: 50\r\n    crunchedCompression: 0\r\n    allowsAlphaSplitting: 0\r\n    overridden: 0\r\n    ignorePlatformSupport: 0\r\n    androidETC2FallbackOverride: 0\r\n    forceMaximumCompressionQuality_BC6H_BC7: 0\r\n  - serializedVersion: 3\r\n    buildTarget: Server\r\n    maxTextureSize: 2048\r\n    resizeAlgorithm: 0\r\n    textureFormat: -1\r\n    textureCompression: 1\r\n    compressionQuality: 50\r\n    crunchedCompression: 0\r\n    allowsAlphaSplitting: 0\r\n    overridden: 0\r\n    ignorePlatformSupport: 0\r\n    androidETC2FallbackOverride: 0\r\n    forceMaximumCompressionQuality_BC6H_BC7: 0\r\n  - serializedVersion: 3\r\n    buildTarget: Android\r\n    maxTextureSize: 2048\r\n    resizeAlgorithm: 0\r\n    textureFormat: -1\r\n    textureCompression: 1\r\n    compressionQuality: 50\r\n    crunchedCompression: 0\r\n    allowsAlphaSplitting: 0\r\n    overridden: 0\r\n    ignorePlatformSupport: 0\r\n    androidETC2FallbackOverride: 0\r\n    forceMaximumCompressionQuality_BC6H_BC7: 0\r\n  spriteSheet:\r\n    serializedVersion: 2\r\n    sprites: []\r\n    outline: []\r\n    physicsShape: []\r\n    bones: []\r\n    spriteID: 5e97eb03825dee720800000000000000\r\n    internalID: 0\r\n    vertices: []\r\n    indices: \r\n    edges: []\r\n    weights: []\r\n    secondaryTextures: []\r\n    nameFileIdTable: {}\r\n  mipmapLimitGroupName: \r\n  pSDRemoveMatte: 0\r\n  userData: \r\n  assetBundleName: \r\n  assetBundleVariant: \r\n");
            File.WriteAllBytes(Application.dataPath + "/Resources/rand__temp__text_localFile.png.meta", metabyte);
        }
        // The reload goes through nodeNetProxy.DOWNIMG; on success image0 gets a new sprite built
        // from the loaded texture.
        utilsTools.loadLocalImage(this, image0, "Resources/rand__temp__text_localFile.png");
        print("替换纹理End");
    }
    


    Vector2 ScreenToUILocalPos(RectTransform transform,Vector2 mousePos,Camera canvasCam = null) {

        Vector2 result;
        // A null canvasCam suits a Screen Space Overlay canvas; the result is relative to the
        // given RectTransform's pivot.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform, mousePos, canvasCam, out result);
        return result;


    }

    

    void CaculateVector4(int x, int y)
    {
    }
}
