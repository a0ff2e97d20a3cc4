/*
 * Builds tooltip text for item stat lines by passing labels and numbers to makespan with style
 * keys such as "i_domain_base", "i_value_add", "i_need_ok" and "i_need_fail". Range stats
 * (min-max) and single bonus stats each have a plain builder and a contrast builder. The contrast
 * builder compares the stat against a reference value and picks a style from the result. Each
 * builder except the colored effectiveness path returns an empty string when the stat is not
 * positive, so callers can check Length before joining with "<br>". The last method feeds an
 * item's combat effectiveness into the effectiveness builder, with or without a comparison item.
 */
namespace InterMsg {
    public partial class InterClient {

        // <summary>
        // в╗╩в╬и╡╠Х╙╟╡фздеч╨┌ои╡ц╩дм
        // </summary>
        private string tip_make_equip_base_base(string domain , int min, int min_add, int max, int _add, int plus) {
            string result = "";
            // A line is produced if min is positive, max+_add is positive, or plus is positive;
            // min_add alone never triggers it, and all zeros gives an empty string.
            if (min > 0 || max + _add > 0 || plus > 0) {   // ╚х╣╡╩¤╨в╦╕╧▀┴д
                result = makespan("i_domain_base", domain + ": ");
                result += makespan("i_value_base", min.ToString());
                if (min_add > 0) {   // лл╝╙
                    result += makespan("i_value_add", "(+" + min_add + ")");
                }
                // The unstyled hyphen separates the two ends of the range, e.g. domain "Atk", min
                // 5, min_add 2, max 10, _add 3, plus 1 gives the label "Atk: ", then 5, (+2), -,
                // 10, (+3), (+1), each number in its own span.
                result += "-"; // лл╝╙
                result += makespan("i_value_base", "" + max);
                if (_add > 0) {   // лл╝╙
                    result += makespan("i_value_add", "(+" + _add + ")");
                }

                if (plus > 0) {   // лл╝╙
                    result += makespan("i_value_add", "(+" + plus + ")");
                }
            }

            return result;
        }

        // <summary>
        // в╗╩в╬и╡╠Х╙╟╡фздеч╨┌ои╡ц╩дм
        // </summary>
        private string tip_make_equip_contrastColor(string domain, int min, int min_add, int max, int _add, int plus, float Contrast) {
            string result = "";
            bool bneedcolor = false;
            string strcolor = "i_need_ok";

            if (min > 0 || max + _add > 0 || plus > 0) {   // ╚х╣╡╩¤╨в╦╕╧▀┴д
                // Only max is compared to Contrast, not max+_add; e.g. max 8 with Contrast 10
                // takes the failing branch even if _add is 5.
                if (max < Contrast) {
                    bneedcolor = true;
                }
                // Equal or a non-positive Contrast means a neutral style; a max above a positive
                // Contrast keeps "i_need_ok".
                if (max == Contrast || Contrast <= 0) {
                    strcolor = "i_value_base";
                }
                if (bneedcolor == true) {   // ╣╫╪Ж╥еэ╦
                    // The failing branch builds plain text with no inner spans and wraps all of it
                    // once in "i_need_fail" below.
                    result = result + min;
                    if (min_add > 0) {   // лл╝╙
                        result = result + "(+" + min_add + ")";
                    }
                    result = result + "-"; // лл╝╙
                    result = result + max;
                    if (_add > 0) {   // лл╝╙
                        result = result + "(+" + _add + ")";
                    }

                    if (plus > 0) {   // лл╝╙
                        result = result + "(+" + plus + ")";
                    }

                    result = makespan("i_need_fail", result);
                } else {
                    result = result + makespan(strcolor, min + "");
                    if (min_add > 0) {   // лл╝╙
                        result = result + makespan("i_value_add", "(+" + min_add + ")");
                    }
                    result = result + "-"; // лл╝╙
                    result = result + makespan(strcolor, max + "");
                    if (_add > 0) {   // лл╝╙
                        result = result + makespan("i_value_add", "(+" + _add + ")");
                    }

                    if (plus > 0) {   // лл╝╙
                        result = result + makespan("i_value_add", "(+" + plus + ")");
                    }
                }
                // The label is prepended after the value is styled, so it always keeps the domain
                // style whichever branch ran.
                result = makespan("i_domain_base", domain + ": ") + result;
            }

            return result;
        }

        // <summary>
        // в╗╩в╬и╡╠Х╙╟╡фздеч╨┌ои╡ц╩дм
        // </summary>
        private string tip_make_equip_base_adv_contrastColor(string domain, int _value, int _add, float Contrast, string unit = "", int plus = 0, int washadd = 0) {
            string result = "";
            bool bneedcolor = false;
            string strcolor = "i_need_ok";
            if (_value + _add > 0) {   // ╚х╣╡╩¤╨в╦╕╧▀┴д


                // This builder tests the sum _value+_add against Contrast, e.g. 5+3=8 against 10
                // fails and renders "+8".
                if (_value + _add < Contrast) {
                    bneedcolor = true;
                }
                if (_value + _add == Contrast || Contrast <= 0) {
                    strcolor = "i_value_base";
                }
                if (bneedcolor == true) {   // ╣╫╪Ж╥еэ╦
                    if (_add > 0) {   // лл╝╙
                        // When _add is not positive only _value is printed, although the sum still
                        // decides whether anything is shown and which color is used.
                        result = "+" + (_value + _add) + unit;
                    } else {
                        result = "+" + _value + unit;
                    }
                    if (plus > 0 || washadd > 0) {   // лл╝╙
                        // plus and washadd are merged into one parenthesized bonus with the unit,
                        // e.g. plus 2, washadd 3, unit "%" gives "(+5%)".
                        result = result + "(+" + (plus + washadd) + unit + ")";
                    }
                    result = makespan("i_need_fail", result);
                } else {
                    if (_add > 0) {   // лл╝╙
                        result = result + makespan("i_value_add", "+" + (_value + _add) + unit);
                    } else {
                        result = result + makespan(strcolor, "+" + _value + unit);
                    }
                    if (plus > 0 || washadd > 0) {   // лл╝╙
                        result = result + makespan("i_value_add", "(+" + (plus + washadd) + unit + ")");
                    }
                }
                result = makespan("i_domain_adv", domain + ": ") + result;
            }

            return result;
        }

        // <summary>
        // в╗╩в╬и╡╠Х╙╟╡фздеч╨┌ои╡ц╩дм
        // </summary>
        private string tip_make_equip_base_adv(string domain, int _value, int _add, string unit = "", int plus = 0, int washadd = 0) {
            string result = "";
            if (_value + _add > 0) {   // ╚х╣╡╩¤╨в╦╕╧▀┴д
                result = makespan("i_domain_adv", domain + ": ");
                if (_add > 0) {   // лл╝╙
                    // A positive _add switches the whole sum to the added-value style, not just
                    // the increment.
                    result = result + makespan("i_value_add", "+" + (_value + _add) + unit);
                } else {
                    result = result + makespan("i_value_base", "+" + _value + unit);
                }
                if (plus > 0 || washadd > 0) {   // лл╝╙
                    result = result + makespan("i_value_add", "(+" + (plus + washadd) + unit + ")");
                }
            }

            return result;
        }

        // <summary>
        // Думс2идбем╣ц╩би╡факёгм
        // </summary>
        private string tip_make_euqip_base_adv_2_param(string param1, int value1, string param2, int value2, string param3) {
            string result = "";
            // Both values must be positive; the three text parameters are interleaved with the two
            // values exactly as given, with no separators added.
            if (value1 > 0 && value2 > 0) {   // ╚х╣╡╩¤╨в╦╕╧▀┴д
                result = makespan("i_domain_adv", param1) + makespan("i_value_base", value1 + "") + makespan("i_domain_adv", param2) + makespan("i_value_base", value2 + "") + makespan("i_domain_adv", param3);
            }

            return result;
        }

        // <summary>
        // ╦╟╥щж╩оице╩кмTip
        // </summary>
        private string tip_make_equip_base_Effectiveness(string domain, int _value, int _add, int contrast_value, int contrast_add, bool ChangeColor) {
            string result = "";

            // ╦║╦Ь╬╩
            if (ChangeColor) {
                // Totals are compared: higher than the reference is "i_need_ok", lower is
                // "i_need_fail", equal is "i_power".
                if (_value + _add > contrast_value + contrast_add) {
                    result = makespan("i_need_ok", domain + ":" + (_value + _add));
                } else if (_value + _add < contrast_value + contrast_add) {
                    result = makespan("i_need_fail", domain + ":" + (_value + _add));
                } else {
                    result = makespan("i_power", domain + ":" + (_value + _add));
                }

                // The colored path returns here without the positive-value check, so a total of
                // zero still produces text.
                return result;
            }

            // ╟╡╩бсф╬╩
            if (_value + _add > 0) {   // ╚х╣╡╩¤╨в╦╕╧▀┴д
                // Without coloring, the label and total share one "i_power" span, joined by ":"
                // with no space.
                result = makespan("i_power", domain + ":" + (_value + _add));
            }

            return result;
        }

        // <summary>
        // ╦╟╥щж╩оице╩кмTip
        // </summary>
        private string tip_make_equip_ComatEffectiveness(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor) {
            string result = "";
            string str_ = "";
            // Comparison coloring needs ChangeColor and both comparison objects non-null; the
            // item's value goes in as _add over a zero base, and the other item's value is the
            // reference.
            if (ChangeColor && item_Icontrast != null && item_contrast != null) {
                result = tip_make_equip_base_Effectiveness(PromptString.cItemTipPower, 0, item.mComat_effectiveness, item_Icontrast.mComat_effectiveness, 0, ChangeColor);
                if (result.Length > 0) {
                    if (str_.Length > 0) {
                        str_ = str_ + "<br>";
                    }
                    str_ = str_ + result;
                }
            } else {
                // ChangeColor is still passed through here, so with coloring on but no comparison
                // item the reference is 0: a positive value shows as "i_need_ok" and zero as
                // "i_power".
                result = tip_make_equip_base_Effectiveness(PromptString.cItemTipPower, 0, item.mComat_effectiveness, 0, 0, ChangeColor);
                if (result.Length > 0) {
                    if (str_.Length > 0) {
                        str_ = str_ + "<br>";
                    }
                    str_ = str_ + result;
                }
            }

            // Returns an empty string when the builder produced nothing.
            return str_;
        }
    }
}
