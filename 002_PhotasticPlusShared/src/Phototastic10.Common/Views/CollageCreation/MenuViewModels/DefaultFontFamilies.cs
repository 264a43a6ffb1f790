/*
 * Holds a fixed, grouped catalogue of font entries and exposes it in three shapes: the groups as
 * they stand, one flat list, and a single fallback font. All three read the same static list, so a
 * group added or removed through the grouped view also shows up in the flat list and in the
 * fallback lookup. The flat list is rebuilt by a LINQ pipeline on every read and is never cached.
 * The fallback is found by searching that rebuilt list, so its cost and its result both depend on
 * the order of the groups and of the entries inside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.InAppStore.Assets;

namespace Phototastic10.Common.Views.CollageCreation.MenuViewModels
{
    #region DefaultFontFamilies
    /// <summary>
    /// Has no instance state. Everything rests on one static field, which is built by its
    /// initializer before any member of the class is first used, so callers need no setup step and
    /// no call order to follow. Each property reads the field at the moment it is called.
    /// </summary>
    public static class DefaultFontFamilies
    {
        #region FontFamilies
        /// <summary>
        /// The catalogue itself: twelve containers, each with a group label in Name and an Assets
        /// list filled with FontAsset entries. Each entry takes its source string first and a
        /// display string second. The source comes in two shapes: a bare family name such as
        /// "Arial" or "Impact", or a path under /Assets/fonts with a family name after '#'. Order
        /// matters in two places. AllFonts lists groups, and the entries inside them, in exactly
        /// this order. DefaultFont returns the first match in that order. The field is readonly,
        /// but that only stops the reference from being reassigned. The list and every inner Assets
        /// list can still be changed through FontFamiliesGrouped.
        /// </summary>
        private static readonly List<AssetContainer> FontFamilies = new List<AssetContainer>
        {
            new AssetContainer() { Name= "Regular", Assets = new List<AssetModel>
                                                             {
                                                             new FontAsset("/Assets/fonts/Allan-Regular.ttf#Allan", "Allan"),
                                                             new FontAsset("/Assets/fonts/AmaticSC-Regular.ttf#Amatic SC", "Amatic SC"),
                                                             new FontAsset("Arial", "Arial"),
                                                             new FontAsset("Calibri", "Calibri"),
                                                             new FontAsset("Consolas", "Consolas"),
                                                             new FontAsset("/Assets/fonts/EightOne.ttf#Eight One","Eight One"),
                                                             new FontAsset("/Assets/fonts/Farsan-Regular.ttf#Farsan","Farsan"),
                                                             new FontAsset("Georgia", "Georgia"),
                                                             new FontAsset("/Assets/fonts/JosefinSans-Regular.ttf#Josefin Sans", "Josefin Sans Regular"),
                                                             new FontAsset("/Assets/fonts/manteka.ttf#Manteka", "Manteka"),
                                                             new FontAsset("/Assets/fonts/mensch.ttf#Mensch", "Mensch"),
                                                             new FontAsset("/Assets/fonts/Nexa Light.otf#Nexa", "Nexa"),
                                                             new FontAsset("/Assets/fonts/Origin-Regular.ttf#Origin", "Origin"),
                                                             new FontAsset("/Assets/fonts/Origin-Light.ttf#Origin", "Origin Light"),
                                                             new FontAsset("Segoe UI", "Segoe UI"),
                                                             new FontAsset("/Assets/fonts/Stroke-Bold.otf#Stroke", "Stroke Bold"),
                                                             new FontAsset("/Assets/fonts/Stroke-Light.otf#Stroke", "Stroke Light"),
                                                             new FontAsset("/Assets/fonts/Stroke-Regular.otf#Stroke", "Stroke Regular"),
                                                             new FontAsset("Times New Roman", "Times New Roman"),
                                                             new FontAsset("/Assets/fonts/Ubuntu-L.ttf#Ubuntu","Ubuntu"),
                                                             new FontAsset("Verdana", "Verdana"),
                                                             new FontAsset("/Assets/fonts/SpecialElite-Regular.ttf#Special Elite","Special Elite")
                                                             }
            },
            new AssetContainer() { Name= "Handwriting", Assets = new List<AssetModel>
                                                             {
                                                                 new FontAsset("/Assets/fonts/Armadillo.ttf#A Sensible Armadillo", "A Sensible Armadillo"),
                                                                 new FontAsset("/Assets/fonts/Alpha54.ttf#Alpha54", "Alpha54"),
                                                                 new FontAsset("/Assets/fonts/angelina.TTF#Angelina", "Angelina"),
                                                                 new FontAsset("/Assets/fonts/Arabella.ttf#Arabella", "Arabella"),
                                                                 new FontAsset("/Assets/fonts/ArchitectsDaughter.ttf#Architects Daughter", "Architects Daughter"),
                                                                 new FontAsset("/Assets/fonts/Architex.ttf#Architext","Architext"),
                                                                 new FontAsset("/Assets/fonts/arsenale_white.ttf#Arsenale White","Arsenale White"),
                                                                 new FontAsset("/Assets/fonts/Bilbo-Regular.ttf#Bilbo", "Bilbo"),
                                                                 new FontAsset("/Assets/fonts/ComingSoon.ttf#Coming Soon","Coming Soon"),
                                                                 new FontAsset("/Assets/fonts/Dekko-Regular.ttf#Dekko", "Dekko"),
                                                                 new FontAsset("/Assets/fonts/GochiHand-Regular.ttf#Gochi Hand", "Gochi Hand"),
                                                                 new FontAsset("/Assets/fonts/handwriting.ttf#handwriting", "handwriting"),
                                                                 new FontAsset("/Assets/fonts/JustAnotherHand.ttf#Just Another Hand","Just Another Hand"),
                                                                 new FontAsset("/Assets/fonts/Kalam-Light.ttf#Kalam", "Kalam Light"),
                                                                 new FontAsset("/Assets/fonts/Kalam-Regular.ttf#Kalam", "Kalam Regular"),
                                                                 new FontAsset("/Assets/fonts/Lilly__.ttf#Lilly","Lilly"),
                                                                 new FontAsset("/Assets/fonts/Lobster-Regular.ttf#Lobster", "Lobster"),
                                                                 new FontAsset("/Assets/fonts/Luna.ttf#luna","luna"),
                                                                 new FontAsset("/Assets/fonts/Minuscule.ttf#Minuscule","Minuscule"),
                                                                 new FontAsset("/Assets/fonts/Neucha.ttf#Neucha", "Neucha"),
                                                                 new FontAsset("/Assets/fonts/Pacifico-Regular.ttf#Pacifico", "Pacifico"),
                                                                 new FontAsset("/Assets/fonts/PatrickHand-Regular.ttf#Patrick Hand", "Patrick Hand"),
                                                                 new FontAsset("/Assets/fonts/PatrickHandSC-Regular.ttf#Patrick Hand SC", "Patrick Hand SC"),
                                                                 new FontAsset("/Assets/fonts/Redressed-Regular.ttf#Redressed", "Redressed"),
                                                                 new FontAsset("/Assets/fonts/ASafePlacetoFall.ttf#A Safe Place to Fall", "Safe Place to Fall"),
                                                                 new FontAsset("/Assets/fonts/FollowYourDreams.ttf#follow your dreams", "Follow Your Dreams"),
                                                                 new FontAsset("/Assets/fonts/AlanisHand.ttf#Alanis Hand", "Alanis Hand"),
                                                                 new FontAsset("/Assets/fonts/ATripToParis.ttf#A_trip_to_Paris", "A Trip To Paris"),
                                                                 new FontAsset("/Assets/fonts/Inkburrow.ttf#Inkburrow", "Inkburrow"),
                                                                 new FontAsset("/Assets/fonts/Snoorks.ttf#Snoorks", "Snoorks"),
                                                                 new FontAsset("/Assets/fonts/Qwigley-Regular.ttf#Qwigley", "Qwigley"),
                                                                 new FontAsset("/Assets/fonts/SundiaryDemo.ttf#Sundiary Demo","Sundiary Demo"),
                                                                 new FontAsset("/Assets/fonts/Allison-Regular.ttf#Allison", "Allison"),
                                                                 new FontAsset("/Assets/fonts/Caveat-VariableFont_wght.ttf#Caveat", "Caveat"),
                                                                 new FontAsset("/Assets/fonts/Comforter-Regular.ttf#Comforter","Comforter"),
                                                                 new FontAsset("/Assets/fonts/EduQLDBeginner-VariableFont_wght.ttf#Edu QLD Beginner","Edu QLD Beginner"),
                                                                 new FontAsset("/Assets/fonts/GrapeNuts-Regular.ttf#Grape Nuts", "Grape Nuts"),
                                                                 new FontAsset("/Assets/fonts/Kristi-Regular.ttf#Kristi", "Kristi"),
                                                                 new FontAsset("/Assets/fonts/SedgwickAve-Regular.ttf#Sedgwick Ave","Sedgwick Ave"),
                                                                 new FontAsset("/Assets/fonts/Tillana-Regular.ttf#Tillana","Tillana"),
                                                                 new FontAsset("/Assets/fonts/ShortStack-Regular.ttf#Short Stack","Short Stack")
                                                             }
            },
             new AssetContainer() { Name= "Cursive", Assets = new List<AssetModel>
                                                             {
                                                             new FontAsset("/Assets/fonts/Damion-Regular.ttf#Damion", "Damion"),
                                                             new FontAsset("/Assets/fonts/Felipa-Regular.ttf#Felipa", "Felipa"),
                                                             new FontAsset("/Assets/fonts/Hitchhiker.ttf#Hitchhiker","Hitchhiker"),
                                                             new FontAsset("/Assets/fonts/HomemadeApple.ttf#Homemade Apple","Homemade Apple"),
                                                             new FontAsset("/Assets/fonts/Italianno-Regular.ttf#Italianno", "Italianno"),
                                                             new FontAsset("/Assets/fonts/JennaSue.ttf#Jenna Sue", "Jenna Sue"),
                                                             new FontAsset("/Assets/fonts/KaushanScript-Regular.ttf#Kaushan Script","Kaushan Script"),
                                                             new FontAsset("/Assets/fonts/MarckScript-Regular.ttf#Marck Script", "Marck Script"),
                                                             new FontAsset("/Assets/fonts/MrDafoe-Regular.ttf#Mr Dafoe", "Mr Dafoe"),
                                                             new FontAsset("/Assets/fonts/Nickainley.ttf#Nickainley", "Nickainley"),
                                                             new FontAsset("/Assets/fonts/Satisfy-Regular.ttf#Satisfy", "Satisfy"),
                                                             new FontAsset("/Assets/fonts/Balqis.ttf#Balqis Script","Balqis"),
                                                             new FontAsset("/Assets/fonts/AguafinaScript-Regular.ttf#Aguafina Script","Aguafina Script"),
                                                             new FontAsset("/Assets/fonts/Meddon-Regular.ttf#Meddon","Meddon"),
                                                             new FontAsset("/Assets/fonts/MrDafoe-Regular.ttf#Mr Dafoe", "Mr Dafoe"),
                                                             new FontAsset("/Assets/fonts/NothingYouCouldDo-Regular.ttf#Nothing You Could Do","Nothing You Could Do"),
                                                             new FontAsset("/Assets/fonts/Praise-Regular.ttf#Praise","Praise")
                                                             }
            },
            new AssetContainer() { Name= "Elegant", Assets = new List<AssetModel>
                                                             {
                                                             new FontAsset("/Assets/fonts/AdineKirnberg-Alternate.ttf#Adine Kirnberg Alternate", "Adine Kirnberg Alternate"),
                                                             new FontAsset("/Assets/fonts/AlexBrush-Regular.ttf#Alex Brush", "Alex Brush"),
                                                             new FontAsset("/Assets/fonts/Allura-Regular.ttf#Allura", "Allura"),
                                                             new FontAsset("/Assets/fonts/Calligraffitti-Regular.ttf#Calligraffitti", "Calligraffitti"),
                                                             new FontAsset("/Assets/fonts/daisy.ttf#Daisy Script", "Daisy Script"),
                                                             new FontAsset("/Assets/fonts/Dancing Script.ttf#Dancing Script", "Dancing Script"),
                                                             new FontAsset("/Assets/fonts/elegant_ink.ttf#Elegant Ink", "Elegant Ink"),
                                                             new FontAsset("/Assets/fonts/FabfeltScript-Bold.otf#FabfeltScript","FabfeltScript"),
                                                             new FontAsset("/Assets/fonts/Frosting-for-Breakfast_regular.otf#Frosting for Breakfast","Frosting for Breakfast"),
                                                             new FontAsset("/Assets/fonts/GreatVibes-Regular.ttf#Great Vibes","Great Vibes"),
                                                             new FontAsset("/Assets/fonts/JandaCelebrationScript.ttf#Janda Celebration Script","Janda Celebration Script"),
                                                             new FontAsset("/Assets/fonts/LoversQuarrel-Regular.ttf#Lovers Quarrel","Lovers Quarrel"),
                                                             new FontAsset("/Assets/fonts/MeriendaOne-Regular.ttf#Merienda One","Merienda One"),
                                                             new FontAsset("/Assets/fonts/Precious.ttf#Precious","Precious"),
                                                             new FontAsset("/Assets/fonts/Sacramento-Regular.ttf#Sacramento","Sacramento"),
                                                             new FontAsset("/Assets/fonts/Sriracha-Regular.ttf#Sriracha","Sriracha"),
                                                             new FontAsset("/Assets/fonts/Stalemate-Regular.ttf#Stalemate","Stalemate"),
                                                             new FontAsset("/Assets/fonts/LakkiReddy-Regular.ttf#Lakki Reddy", "Lakki Reddy")
                                                             }

            },
            new AssetContainer() { Name= "Bold", Assets = new List<AssetModel>
                                    {
                                    new FontAsset("/Assets/fonts/28Days.ttf#28 Days Later", "28 Days Later"),
                                    new FontAsset("/Assets/fonts/AirstreamNF.ttf#Airstream NF","Airstream NF"),
                                    new FontAsset("/Assets/fonts/AmaticSC-Bold.ttf#Amatic SC", "Amatic SC Bold"),
                                    new FontAsset("/Assets/fonts/Anton-Regular.ttf#Anton", "Anton"),
                                    new FontAsset("/Assets/fonts/Bangers-Regular.ttf#Bangers", "Bangers"),
                                    new FontAsset("/Assets/fonts/BebasNeue-Regular.ttf#Bebas Neue", "Bebas Neue"),
                                    new FontAsset("/Assets/fonts/BerkshireSwash-Regular.ttf#Berkshire Swash","Berkshire Swash"),
                                    new FontAsset("/Assets/fonts/Blenda Script.otf#Blenda Script","Blenda Script"),
                                    new FontAsset("/Assets/fonts/BowlbyOneSC-Regular.ttf#Bowlby One SC", "Bowlby One SC"),
                                    new FontAsset("/Assets/fonts/ChallengeContour.ttf#Challenge Contour", "Challenge Contour"),
                                    new FontAsset("/Assets/fonts/ccaps.ttf#Corpulent Caps (BRK)","Corpulent Caps"),
                                    new FontAsset("/Assets/fonts/DancingScript-Bold.ttf#Dancing Script","Dancing Script"),
                                    new FontAsset("/Assets/fonts/ElsieSwashCaps-Black.ttf#Elsie Swash Caps","Elsie Swash Caps"),
                                    new FontAsset("/Assets/fonts/FredokaOne-Regular.ttf#Fredoka One", "Fredoka One"),
                                    new FontAsset("/Assets/fonts/FugazOne-Regular.ttf#Fugaz One","Fugaz One"),
                                    new FontAsset("/Assets/fonts/Galada-Regular.ttf#Galada","Galada"),
                                    new FontAsset("/Assets/fonts/gunplay rg.ttf#Gunplay","Gunplay"),
                                    new FontAsset("/Assets/fonts/heyboy!heygirl!.ttf#heyboy!heygirl!","heyboy!heygirl!"),
                                    new FontAsset("Impact","Impact"),
                                    new FontAsset("/Assets/fonts/Intro.ttf#Intro","Intro"),
                                    new FontAsset("/Assets/fonts/LibreBarcode128Text-Regular.ttf#Libre Barcode 128 Text", "Libre Barcode 128 Text"),
                                    new FontAsset("/Assets/fonts/LobsterTwo-BoldItalic.ttf#Lobster Two", "Lobster Two"),
                                    new FontAsset("/Assets/fonts/mail ray stuff.ttf#Mail Ray Stuff","Mail Ray Stuff"),
                                    new FontAsset("/Assets/fonts/Nexa Bold.otf#Nexa", "Nexa"),
                                    new FontAsset("/Assets/fonts/OleoScript-Bold.ttf#Oleo Script", "Oleo Script"),
                                    new FontAsset("/Assets/fonts/OleoScriptSwashCaps-Bold.ttf#Oleo Script Swash Caps", "Oleo Script Swash Caps"),
                                    new FontAsset("/Assets/fonts/overload.ttf#Overload","Overload"),
                                    new FontAsset("/Assets/fonts/Polaroid-22.ttf#Polaroid 22","Polaroid 22"),
                                    new FontAsset("/Assets/fonts/reason.ttf#Reason BRK","Reason BRK"),
                                    new FontAsset("/Assets/fonts/Righteous-Regular.ttf#Righteous", "Righteous"),
                                    new FontAsset("/Assets/fonts/RubikMonoOne-Regular.ttf#Rubik Mono One","Rubik Mono One"),
                                    new FontAsset("/Assets/fonts/SpicyRice-Regular.ttf#Spicy Rice","Spicy Rice"),
                                    new FontAsset("/Assets/fonts/Tangerine-Bold.ttf#Tangerine", "Tangerine")
                                    }
            },
            new AssetContainer() { Name= "Comic", Assets = new List<AssetModel>
                                    {
                                    new FontAsset("/Assets/fonts/Aladin-Regular.ttf#Aladin", "Aladin"),
                                    new FontAsset("/Assets/fonts/comic_andy.ttf#comic andy", "comic andy"),
                                    new FontAsset("/Assets/fonts/ccapshad.ttf#Corpulent Caps Shadow (BRK)", "Corpulent Caps Shadow"),
                                    new FontAsset("/Assets/fonts/FasterOne-Regular.ttf#Faster One","Faster One"),
                                    new FontAsset("/Assets/fonts/Monoton-Regular.ttf#Monoton","Monoton"),
                                    new FontAsset("/Assets/fonts/overload burn.ttf#Overload Burn","Overload Burn"),
                                    new FontAsset("/Assets/fonts/PermanentMarker-Regular.ttf#Permanent Marker", "Permanent Marker"),
                                    new FontAsset("/Assets/fonts/Qarmic sans Abridged.ttf#Qarmic sans","Qarmic sans", "QikkiReg"),
                                    new FontAsset("/Assets/fonts/SnowburstOne-Regular.ttf#Snowburst One", "Snowburst One"),
                                    new FontAsset("/Assets/fonts/scb.ttf#Steel City Comic","Steel City Comic"),
                                    new FontAsset("/Assets/fonts/StrippedRounded.ttf#StrippedRounded","StrippedRounded")
                                    }
            },
            new AssetContainer() { Name= "Cute", Assets = new List<AssetModel>
                                                             {
                                                             new FontAsset("/Assets/fonts/AAutoyesClosely.ttf#aAutoyesClosely","Autoyes Closely"),
                                                             new FontAsset("/Assets/fonts/ABlackCrown.ttf#ABlackCrown BlackCrown","A Black Crown"),
                                                             new FontAsset("/Assets/fonts/AgreementSignature.ttf#a Agreement Signature","AgreementSignature"),
                                                             new FontAsset("/Assets/fonts/AmbyarSobat.ttf#a Ambyar Sobat","Ambyar Sobat"),
                                                             new FontAsset("/Assets/fonts/AmneSans.ttf#a Amne Sans", "Amne Sans"),
                                                             new FontAsset("/Assets/fonts/AngkanyaSebelas.ttf#a Angkanya Sebelas", "Angkanya Sebelas"),
                                                             new FontAsset("/Assets/fonts/AnomanObong.ttf#a Anoman Obong","Anoman Obong"),
                                                             new FontAsset("/Assets/fonts/Believe it.ttf#Believe it","Believe"),
                                                             new FontAsset("/Assets/fonts/Berlari.ttf#a Berlari","Berlari"),
                                                             new FontAsset("/Assets/fonts/Cutie Star.ttf#Cutie Star Script", "Cutie Star"),
                                                             new FontAsset("/Assets/fonts/Debby.ttf#Debby Script", "Debby"),
                                                             new FontAsset("/Assets/fonts/Fair Prosper.ttf#Fair Prosper", "Fair Prosper"),
                                                             new FontAsset("/Assets/fonts/FlorenciaBlonde.ttf#Florencia Blonde","Florencia Blonde"),
                                                             new FontAsset("/Assets/fonts/garlixbrown.ttf#garliXbrowN","Garlix Brown"),
                                                             new FontAsset("/Assets/fonts/goodvibes.ttf#goodvibes regular","Good Vibes"),
                                                             new FontAsset("/Assets/fonts/HappySunday.ttf#Happy Sunday","HappySunday"),
                                                             new FontAsset("/Assets/fonts/JuliaLauren.ttf#Julia Lauren","JuliaLauren"),
                                                             new FontAsset("/Assets/fonts/Mariane Lusia.ttf#Mariane Lusia","Mariane Lusia."),
                                                             new FontAsset("/Assets/fonts/Paintingwithchocolate.ttf#Painting With Chocolate","Paintingwithchocolate"),
                                                             new FontAsset("/Assets/fonts/Really Petshop.ttf#Really Petshop","Really Petshop."),
                                                             new FontAsset("/Assets/fonts/RichieBrusher.ttf#Richie Brusher","Richie Brusher"),
                                                             new FontAsset("/Assets/fonts/Ruthie-Regular.ttf#Ruthie","Ruthie Regular."),
                                                             new FontAsset("/Assets/fonts/Semongko.ttf#a Semongko","Semongko"),
                                                             new FontAsset("/Assets/fonts/SexyBeauty.ttf#Sexy Beauty","Sexy Beauty"),
                                                             new FontAsset("/Assets/fonts/Sunday Cream.ttf#Sunday Cream","Sunday Cream."),
                                                             new FontAsset("/Assets/fonts/YeahPapa.ttf#Yeah Papa","Yeah Papa")
                                                             }
            },
            new AssetContainer() { Name= "Movie", Assets = new List<AssetModel>
                                                             {
                                                                 new FontAsset("/Assets/fonts/AssassinNinja.ttf#aAssassinNinja","Assassin Ninja"),
                                                                 new FontAsset("/Assets/fonts/Arkipelago.ttf#Arkipelago","Arkipelago"),
                                                                 new FontAsset("/Assets/fonts/Hotpepper.ttf#Hotpepper","Hotpepper"),
                                                                 new FontAsset("/Assets/fonts/Bangers-Regular.ttf#Bangers", "Bangers"),
                                                                 new FontAsset("/Assets/fonts/RubikWetPaint-Regular.ttf#Rubik Wet Paint","Rubik Wet Paint")
                                                             }
            },
            new AssetContainer() { Name= "Vintage", Assets = new List<AssetModel>
                                                             {
                                                                 new FontAsset("/Assets/fonts/Swistblnk Banthers.ttf#Swistblnk Banthers","Swistblnk Banthers."),
                                                                 new FontAsset("/Assets/fonts/Griffy-Regular.ttf#Griffy", "Griffy"),
                                                                 new FontAsset("/Assets/fonts/Cast Iron.ttf#Cast Iron", "Cast Iron"),
                                                                 new FontAsset("/Assets/fonts/Homestead-Inline.ttf#Homestead Inline","Homestead Inline"),
                                                                 new FontAsset("/Assets/fonts/PrincessSofia-Regular.ttf#Princess Sofia","Princess Sofia")
                                                             }
            },
             new AssetContainer() { Name= "Scribble", Assets = new List<AssetModel>
                                                             {
                                                                 new FontAsset("/Assets/fonts/FrederickatheGreat-Regular.ttf#Fredericka the Great","Fredericka the Great"),
                                                                 new FontAsset("/Assets/fonts/KBLimeLight.ttf#KBLimeLight","KBLimeLight"),
                                                                 new FontAsset("/Assets/fonts/Cheveuxdange.ttf#Cheveuxdange","Cheveuxdange"),
                                                                 new FontAsset("/Assets/fonts/Kranky.ttf#Kranky","Kranky"),
                                                                 new FontAsset("/Assets/fonts/LoveYaLikeASister-Regular.ttf#Love Ya Like A Sister","Love Ya Like A Sister"),
                                                                 new FontAsset("/Assets/fonts/PWScratchedfont.ttf#PWScratchedfont","PWScratchedfont"),
                                                                 new FontAsset("/Assets/fonts/PWSerifScratch.ttf#PWSerifScratch","PWSerifScratch")
                                                             }
            },
            new AssetContainer() { Name= "3d", Assets = new List<AssetModel>
                                                             {
                                                                 new FontAsset("/Assets/fonts/ACMountain.ttf#AC Mountain","AC Mountain"),
                                                                 new FontAsset("/Assets/fonts/actionj.ttf#Action Jackson","Action Jackson"),
                                                                 new FontAsset("/Assets/fonts/Afro House.ttf#Afro House","Afro House"),
                                                                 new FontAsset("/Assets/fonts/BadMofo.ttf#Bad Mofo","Bad Mofo"),
                                                                 new FontAsset("/Assets/fonts/Benthem-Regular.otf#Benthem","Benthem"),
                                                                 new FontAsset("/Assets/fonts/Blox2.ttf#Blox (BRK)","Blox (BRK)"),
                                                                 new FontAsset("/Assets/fonts/burnstown dam.ttf#Burnstown Dam","Burnstown Dam"),
                                                                 new FontAsset("/Assets/fonts/ChallengeShadow.ttf#Challenge Shadow","Challenge Shadow"),
                                                                 new FontAsset("/Assets/fonts/Charout.ttf#Charrington Outer","Charrington Outer"),
                                                                 new FontAsset("/Assets/fonts/Charposh.ttf#Charrington Posh","Charrington Posh"),
                                                                 new FontAsset("/Assets/fonts/embosst1.ttf#Embossing Tape 1 (BRK)","Embossing Tape 1 (BRK)"),
                                                                 new FontAsset("/Assets/fonts/mexcellent 3d.ttf#Mexcellent 3D","Mexcellent 3D"),
                                                                 new FontAsset("/Assets/fonts/PWOpened.ttf#PWOpened","PWOpened"),
                                                                 new FontAsset("/Assets/fonts/PWPerspective.ttf#PWPerspective","PWPerspective"),
                                                                 new FontAsset("/Assets/fonts/reasonsh.ttf#Reason Shadow BRK","Reason Shadow BRK"),
                                                                 new FontAsset("/Assets/fonts/SeasideResortNF.ttf#Seaside Resort NF","Seaside Resort NF"),
                                                                 new FontAsset("/Assets/fonts/ShohlFold.ttf#ShohlFold","ShohlFold")
                                                             }
            },
            new AssetContainer() { Name= "Unsorted", Assets = new List<AssetModel>
                                                             {
                                                                 new FontAsset("/Assets/fonts/ACMountain-Inverted.ttf#AC Mountain Inverted","AC Mountain Inverted"),
                                                                 new FontAsset("/Assets/fonts/AlphabitsSquared.ttf#AlphabitsSquared","AlphabitsSquared"),
                                                                 new FontAsset("/Assets/fonts/CaveatBrush-Regular.ttf#Caveat Brush","Caveat Brush"),
                                                                 new FontAsset("/Assets/fonts/Charnarr.ttf#Charrington","Charrington"),
                                                                 new FontAsset("/Assets/fonts/Charruff.ttf#Charrington Roughened","Charrington Roughened"),
                                                                 new FontAsset("/Assets/fonts/Charupp.ttf#Charrington Upper","Charrington Upper"),
                                                                 new FontAsset("/Assets/fonts/Courgette-Regular.ttf#Courgette","Courgette"),
                                                                 new FontAsset("/Assets/fonts/ElsieSwashCaps-Regular.ttf#Elsie Swash Caps","Elsie Swash Caps"),
                                                                 new FontAsset("/Assets/fonts/Griffy-Regular.ttf#Griffy","Griffy"),
                                                                 new FontAsset("/Assets/fonts/HOMOARAK.TTF#Homoarakhn","Homoarakhn"),
                                                                 new FontAsset("/Assets/fonts/JandaSillyMonkey.ttf#Janda Silly Monkey","Janda Silly Monkey"),
                                                                 new FontAsset("/Assets/fonts/Kingthings Chimaera.ttf#Kingthings Chimaera","Kingthings Chimaera"),
                                                                 new FontAsset("/Assets/fonts/Kingthings Flashbang.ttf#Kingthings Flashbang","Kingthings Flashbang"),
                                                                 new FontAsset("/Assets/fonts/MAW.ttf#MAW","MAW"),
                                                                 new FontAsset("/Assets/fonts/MAYHEM-Regular.otf#MAYHEM","MAYHEM"),
                                                                 new FontAsset("/Assets/fonts/Myra 4F Caps Regular.ttf#Myra 4F Caps","Myra 4F Caps"),
                                                                 new FontAsset("/Assets/fonts/PWFicelles.ttf#PWFicelles","PWFicelles"),
                                                                 new FontAsset("/Assets/fonts/PWFlymetothemoon.ttf#PWFlymetothemoon","PWFlymetothemoon"),
                                                                 new FontAsset("/Assets/fonts/SPASN___.TTF#Spastic Nerfbag","Spastic Nerfbag")
                                                             }
            }
        };

        /// <summary>
        /// Flattens the groups with SelectMany, in group order and then entry order, so the Regular
        /// entries come first and the Unsorted entries come last. OfType&lt;FontAsset&gt; keeps
        /// only entries of that type. Every entry written above is a FontAsset, so nothing is
        /// dropped unless another AssetModel is later added to an Assets list. ToList gives each
        /// caller a new list, so adding to or removing from the result leaves the catalogue
        /// unchanged. A font listed in more than one group, such as Bangers in Bold and Movie or
        /// Griffy in Vintage and Unsorted, appears once per group. The whole pipeline runs again on
        /// every access.
        /// </summary>
        public static List<FontAsset> AllFonts => FontFamilies.SelectMany(s=>s.Assets).OfType<FontAsset>().ToList();
        /// <summary>
        /// Returns the stored list itself, not a copy. Code that adds, removes or reorders
        /// containers, or edits a container's Assets, changes what AllFonts and DefaultFont return
        /// on their next read, for every caller.
        /// </summary>
        public static List<AssetContainer> FontFamiliesGrouped => FontFamilies;
        /// <summary>
        /// Rebuilds AllFonts and returns the first entry whose FontFamilyName contains "Impact".
        /// String.Contains here is ordinal and case-sensitive, so "impact" would not match. Among
        /// the entries written above, only the Bold group's Impact entry has "Impact" in either of
        /// its strings, so that entry is the result. Because the search runs in catalogue order, a
        /// later entry containing "Impact" in an earlier group, for example Regular, would be
        /// chosen first. If no entry matches, Enumerable.First throws InvalidOperationException
        /// rather than returning null. Each read builds a fresh flat list before it searches.
        /// </summary>
        public static FontAsset DefaultFont => AllFonts.First(f => f.FontFamilyName.Contains("Impact"));
        #endregion
    }
    #endregion
}
